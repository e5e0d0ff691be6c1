// Stand-in for the EZ GUI kit (absent): a push button. It keeps its state (normal, pressed,
// disabled), tells OnControlStateChanged of each change, and calls its value-changed delegates
// when tapped. Nothing is drawn.
public class UIButton : AutoSpriteControlBase
{
    public enum CONTROL_STATE
    {
        NORMAL,
        OVER,
        ACTIVE,
        DISABLED,
        /// <summary>Pressed: the same state as ACTIVE.</summary>
        ON = ACTIVE,
    }

    public delegate void ControlStateChangedDelegate(CONTROL_STATE prevState, CONTROL_STATE curState);

    public ControlStateChangedDelegate OnControlStateChanged;

    protected CONTROL_STATE m_ctrlState = CONTROL_STATE.NORMAL;

    public override bool controlIsEnabled
    {
        get { return base.controlIsEnabled; }
        set
        {
            base.controlIsEnabled = value;
            SetControlState(value ? CONTROL_STATE.NORMAL : CONTROL_STATE.DISABLED);
        }
    }

    public void SetControlState(CONTROL_STATE s)
    {
        if (m_ctrlState == s)
            return;
        CONTROL_STATE prev = m_ctrlState;
        m_ctrlState = s;
        // The states are the button's animations, in this order.
        PlayAnim((int)s);
        OnControlStateChanged?.Invoke(prev, s);
    }

    protected override void React(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.PRESS:
            case POINTER_INFO.INPUT_EVENT.DRAG:
                SetControlState(CONTROL_STATE.ACTIVE);
                break;
            case POINTER_INFO.INPUT_EVENT.TAP:
                SetControlState(CONTROL_STATE.NORMAL);
                ValueChanged();
                break;
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.RELEASE_OUTSIDE:
            case POINTER_INFO.INPUT_EVENT.RELEASE_UPSIDE:
            case POINTER_INFO.INPUT_EVENT.TAP_UP:
                SetControlState(CONTROL_STATE.NORMAL);
                break;
        }
    }
}
