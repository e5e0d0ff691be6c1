/*
 * Holds a monster still with a looping idle animation until it can fight or patrol. After any
 * delay set through SetActionValue runs out, it moves to prepare-combat when able, or to patrol
 * after a random 1–3 s wait.
 */
using Ralrerix;
using UnityEngine;

public class MonsterIdleState : BaseMonsterState
{
    protected float _idleTime = 0.0f;
    protected float _patrolStartTime = 0.0f;
    protected float _delayTime = 0.0f;

    override public void SetActionValue(params object[] args)
    {
        // args[0] must be a boxed float or the cast throws; a value of zero or less leaves the
        // previous delay.
        if ((float)args[0] > 0.0f)
        {
            _delayTime = (float)args[0];
        }
    }

    public MonsterIdleState(MonsterRootBase owner) : base(owner)
    {
    }

    public override void Enter()
    {
        _owner._MoveController.Stop();

        _owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.idle_001), WrapMode.Loop, false);

        if (_owner._AnimationController._CurClip != null)
        {
            // A random start point in the clip keeps nearby idle monsters out of step.
            _owner._AnimationController.SetCureentClipTime(Random.Range(0.0f, _owner._AnimationController._CurClip.length));
        }

        _patrolStartTime = Random.Range(1.0f, 3.0f);
        _idleTime = 0.0f;
    }

    public override void Update()
    {
        if (_delayTime > 0)
        {
            _delayTime -= Time.deltaTime;
            return;
        }

        _idleTime += Time.deltaTime;

        // There is no return after this change, so the patrol test below still runs in the same
        // frame.
        if (_owner._IsAbleCombat)
        {
            _owner.ChangeState(Constants.ObjectState.ActorPrepareCombat, true);
        }

        if (_idleTime >= _patrolStartTime && _owner._IsPatrol)
        {
            _owner.ChangeState(Constants.ObjectState.ActorPatrol, true);
        }
    }
}
