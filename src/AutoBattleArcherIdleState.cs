/*
 * Auto-battle idle state for the archer that runs the player base behaviour, showing the arrow
 * held on the bow on Enter and hiding it on Leave.
 */
using UnityEngine;

public class AutoBattleArcherIdleState : AutoBattlePlayerIdleState
{
    protected ArcherBase _archerRoot = null;

    public AutoBattleArcherIdleState(Player owner) : base(owner)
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
