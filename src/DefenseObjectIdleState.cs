/// <summary>
/// Idle state for defense objects; entering it only runs the base entry.
/// </summary>
public class DefenseObjectIdleState : DefenseObjectStateBase
{
    public DefenseObjectIdleState(StageObjectBase owner) : base(owner)
    {
    }

    public override void Enter()
    {
        base.Enter();
    }
}
