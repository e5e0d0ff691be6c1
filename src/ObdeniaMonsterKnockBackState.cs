/*
 * Knockback reaction built on the damaged state. It finishes active buffs with two specific codes
 * along with their forced movement, then plays the knockback clip through the overridden
 * GetAniClipName. For one buff code it may also pass a reduced ratio to the owner's animation
 * mover.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObdeniaMonsterKnockBackState : ObdeniaMonsterDamagedState
{
    public ObdeniaMonsterKnockBackState(MonsterRootBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        // 트레인 두개 타입믄 에러 발생..
        List<Buff> bufftrainList = _owner.GetBuffs(330130010);

        // Each matching buff is marked finished, and both normal and outside-force movement are
        // stopped once per buff found.
        for (int i = 0; i < bufftrainList.Count; ++i)
        {
            bufftrainList[i]._IsFinished = true;

            _owner._MoveController.Stop();
            _owner._MoveController.StopOutsideForceMoveID(-1);
        }

        // 트레인 두개 타입믄 에러 발생..
        bufftrainList = _owner.GetBuffs(330130014);

        for (int i = 0; i < bufftrainList.Count; ++i)
        {
            bufftrainList[i]._IsFinished = true;

            _owner._MoveController.Stop();
            _owner._MoveController.StopOutsideForceMoveID(-1);
        }
 
        // The base Enter runs after the buffs are cleared and before _TempEvent is reset, so the
        // hit clip starts on a stopped owner.
        base.Enter();

        if (_owner._TempEvent != null)
        {
            if (_owner._TempEvent._BuffCode == 330130005)
            {
                if (_owner._KnockBackResistance > 1.0f)
                {
                    // Example: a buff value of 2 with a resistance of 4 gives a ratio of 0.5; with
                    // a resistance of 1 or less, no ratio is set, but the event is still cleared.
                    float newRatio = _owner._TempEvent._BuffValue / _owner._KnockBackResistance;
                    _owner._AnimationMoving.SetAnyRatio(newRatio);
                }

                _owner._TempEvent = null;
            }
        }
    }

    public override string GetAniClipName()
    {
        return Constants.ActorCommonAniName.knockback_001.FastToString();
    }
}
