// Stand-in for the EZ GUI kit (absent): a bar that shows a value from 0 to 1. Nothing is drawn.
using UnityEngine;

public class UIProgressBar : AutoSpriteControlBase
{
    protected float m_value;

    public float Value
    {
        get { return m_value; }
        set { m_value = Mathf.Clamp01(value); }
    }
}
