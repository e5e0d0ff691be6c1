/*
 * Idle state that stops movement, loops the combat idle clip from a random point and picks a
 * random patrol delay.
 */
using UnityEngine;

public class GagoyleIdleState : MonsterIdleState
{
    public GagoyleIdleState(MonsterRootBase owner) : base(owner)
    {
    }

    public override void Enter()
    {
        _owner._MoveController.Stop();

        _owner._AnimationController.Play(Constants.ActorCommonAniName.atk_idle_001.FastToString(), WrapMode.Loop);

        if (_owner._AnimationController._CurClip != null)
        {
            // Starting at a random time within the clip keeps several idle monsters out of step;
            // this is skipped when no clip is current.
            _owner._AnimationController.SetCureentClipTime(Random.Range(0.0f, _owner._AnimationController._CurClip.length));
        }

        // A delay between 2 and 6 seconds is picked, and the idle timer resets to zero on each
        // entry.
        _patrolStartTime = Random.Range(2.0f, 6.0f);
        _idleTime = 0.0f;
    }
}
