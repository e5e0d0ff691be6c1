// Stand-in for the EZ GUI kit (absent): a slider holding a value from 0 to 1; each change calls its
// value-changed delegates. Dragging it moves the value by the drag over its width. Nothing is drawn.
using UnityEngine;

public class UISlider : AutoSpriteControlBase
{
    public float defaultValue;
    protected float m_value;

    /// <summary>The slider starts at its default value, set by then.</summary>
    protected virtual void Start()
    {
        Value = defaultValue;
    }

    public float Value
    {
        get { return m_value; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == m_value)
                return;
            m_value = v;
            ValueChanged();
        }
    }

    protected override void React(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG && width > 0f)
            Value = m_value + ptr.inputDelta.x / width;
    }
}
