// Stand-in for the EZ GUI kit (absent): a radio button. Tapping selects it and clears the other
// radio buttons under the same parent, then calls its value-changed delegates. Nothing is drawn.
using UnityEngine;

public class UIRadioBtn : AutoSpriteControlBase
{
    protected bool selected;

    public bool Value
    {
        get { return selected; }
        set
        {
            bool changed = selected != value;
            SetButtonSelected(value);
            if (value && transform.parent != null)
                foreach (UIRadioBtn other in transform.parent.GetComponentsInChildren<UIRadioBtn>())
                    if (other != this && other.transform.parent == transform.parent)
                        other.SetButtonSelected(false);
            if (changed)
                ValueChanged();
        }
    }

    /// <summary>Shows the button as selected or not, without telling its delegates.</summary>
    public void SetButtonSelected(bool tf)
    {
        selected = tf;
        PlayAnim(tf ? 1 : 0);
    }

    protected override void React(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
            Value = true;
    }
}
