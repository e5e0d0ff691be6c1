/*
 * An idle state whose Enter replaces the base Enter completely, without calling it.
 */
using UnityEngine;

public class BloodGagoyleIdleState : MonsterIdleState
{
    public BloodGagoyleIdleState(MonsterRootBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        _owner._MoveController.Stop();
        _owner._AnimationController.Play(Constants.ActorCommonAniName.atk_idle_001.FastToString(), WrapMode.Loop);

        if (null != _owner._AnimationController._CurClip)
        {
            // The looping clip starts at a random time within its length.
            _owner._AnimationController.SetCureentClipTime(Random.Range(0f, _owner._AnimationController._CurClip.length));
        }

        // The wait before patrolling is drawn between 2 and 6, and the idle timer restarts at 0.
        _patrolStartTime = Random.Range(2f, 6f);
        _idleTime = 0;
    }
}
