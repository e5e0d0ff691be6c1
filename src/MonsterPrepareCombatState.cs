/*
 * Passes straight through: entering it starts combat and moves directly to next-action thinking.
 */
using Ralrerix;

public class MonsterPrepareCombatState : BaseMonsterState
{
    public MonsterPrepareCombatState(MonsterRootBase owner) : base(owner)
    {
    }

    public override void Enter()
    {
        _owner.StartCombat(true);
        _owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
    }
}
