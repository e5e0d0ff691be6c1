// Stand-in for the EZ GUI kit (absent): a button that steps through its states when tapped and
// then calls its value-changed delegates. Nothing is drawn.
public class UIStateToggleBtn : AutoSpriteControlBase
{
    // A toggle has at least two states (on and off); setting a later state adds states up to it.
    protected int stateCount = 2;
    protected int curStateIndex;

    public int StateNum => curStateIndex;

    public override void SetState(int s)
    {
        if (s < 0)
            return;
        if (s >= stateCount)
            stateCount = s + 1;
        curStateIndex = s;
        base.SetState(s);
    }

    public void ToggleState() => SetState((curStateIndex + 1) % stateCount);

    protected override void React(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;
        ToggleState();
        ValueChanged();
    }

    public override void Copy(SpriteRoot s)
    {
        base.Copy(s);
        if (s is UIStateToggleBtn t)
        {
            stateCount = t.stateCount;
            curStateIndex = t.curStateIndex;
        }
    }
}
