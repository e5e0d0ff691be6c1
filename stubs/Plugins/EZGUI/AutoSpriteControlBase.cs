// Stand-in for the EZ GUI kit (absent): the base of its controls. A control keeps its enabled flag,
// its text (in a SpriteText child) and its input and value-changed delegates, and hands each input
// it is fed (OnInput, see UIManager.Tap) to them. Nothing is drawn.
using UnityEngine;

public abstract class AutoSpriteControlBase : AutoSpriteBase, IUIObject
{
    protected EZInputDelegate inputDelegate;
    protected EZValueChangedDelegate changeDelegate;
    protected bool m_controlIsEnabled = true;
    SpriteText m_spriteText;

    public virtual bool controlIsEnabled
    {
        get { return m_controlIsEnabled; }
        set { m_controlIsEnabled = value; }
    }

    /// <summary>The text shown on the control; made as a child the first time it is needed.</summary>
    public SpriteText spriteText
    {
        get
        {
            if (m_spriteText == null)
            {
                // A control's own text is a direct child that is no control itself (a child control carries its own).
                foreach (Transform child in transform)
                    if (m_spriteText == null && child.GetComponents<AutoSpriteControlBase>().Length == 0 && child.GetComponents<SpriteText>().Length > 0)
                        m_spriteText = child.GetComponents<SpriteText>()[0];
                if (m_spriteText == null) m_spriteText = GetComponentInChildren<SpriteText>();
                if (m_spriteText == null)
                {
                    GameObject go = new GameObject(name + " - Text");
                    go.transform.parent = transform;
                    go.transform.localPosition = Vector3.zero;
                    m_spriteText = go.AddComponent<SpriteText>();
                }
            }
            return m_spriteText;
        }
    }

    public virtual string Text
    {
        get { return spriteText.Text; }
        set { spriteText.Text = value; }
    }

    public void SetInputDelegate(EZInputDelegate del) => inputDelegate = del;

    public void AddInputDelegate(EZInputDelegate del) => inputDelegate += del;

    public void RemoveInputDelegate(EZInputDelegate del) => inputDelegate -= del;

    public void SetValueChangedDelegate(EZValueChangedDelegate del) => changeDelegate = del;

    public void AddValueChangedDelegate(EZValueChangedDelegate del) => changeDelegate += del;

    /// <summary>
    /// Takes one input of a pointer: a disabled control ignores it; otherwise the control reacts
    /// (React) and then passes it to its input delegates. A pointer with no target targets this.
    /// </summary>
    public virtual void OnInput(ref POINTER_INFO ptr)
    {
        if (!controlIsEnabled || hidden)
            return;
        if (ptr.targetObj == null)
            ptr.targetObj = this;
        React(ref ptr);
        inputDelegate?.Invoke(ref ptr);
    }

    /// <summary>What the control itself does with an input before its delegates see it.</summary>
    protected virtual void React(ref POINTER_INFO ptr)
    {
    }

    protected void ValueChanged() => changeDelegate?.Invoke(this);

    public override void Copy(SpriteRoot s)
    {
        base.Copy(s);
        if (s is AutoSpriteControlBase c)
        {
            m_controlIsEnabled = c.m_controlIsEnabled;
            if (c.m_spriteText != null)
                Text = c.m_spriteText.Text;
        }
    }
}
