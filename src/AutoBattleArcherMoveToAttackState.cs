/// <summary>
/// Auto-battle archer state for closing in to attack; the player base behaviour runs, and the held
/// arrow is shown on Enter and hidden on Leave.
/// </summary>
public class AutoBattleArcherMoveToAttackState : AutoBattlePlayerMoveToAttackState
{
    protected ArcherBase _archerRoot = null;

    public AutoBattleArcherMoveToAttackState(Player owner) : base(owner)
    {
        _archerRoot = _owner.GetComponent<ArcherBase>();
    }

    public override void Enter()
    {
        base.Enter();
        _archerRoot._AttachedArrow.SetActive(true);
    }

    public override void Leave()
    {
        base.Leave();
        _archerRoot._AttachedArrow.SetActive(false);
    }
}
