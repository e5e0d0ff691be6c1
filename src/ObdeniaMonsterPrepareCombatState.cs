/*
 * When the monster has no target, this state takes the top-ranked entry of its threat list,
 * leaving the target null if that list is empty. It then starts combat and moves straight on to
 * the next-action decision.
 */
using UnityEngine;

public class ObdeniaMonsterPrepareCombatState : ObdeniaBaseMonsterState
{
    public ObdeniaMonsterPrepareCombatState(MonsterRootBase owner)
        : base(owner)
    {

    }

    public override void Enter()
    {
        if (_owner._TargetObject == null)
        {
            ObjectBase target = _owner._ThreatLevelList.GetTargetByRank(0);

            if (target != null)
            {
                _owner.ChangeTarget(target);
            }
        }

        _owner.StartCombat(true);//캐릭터를 타겟으로 잡음..
        _owner.ChangeState(Constants.ObjectState.ActorNextActionThink);

    }
}
