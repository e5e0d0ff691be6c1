/*
 * Holds a monster between attacks until the owner's _AttackDelayTime is zero or below, then
 * switches to ActorNextActionThink. Enter and Update branch on _stateType: Animation loops an
 * attack-idle clip, DelayTime plays idle and may walk up to the target, and Custom hands off to
 * the EnterCustom and UpdateCustom overrides. In the DelayTime branch, CheckMoveBlocked keeps
 * _oldPosition and _positionBlockedTime from frame to frame and drops the monster back to idle
 * when its walk stalls. BossMonsterAttackDelayState fixes the mode to Custom and turns in place
 * toward the target instead of walking.
 */
using UnityEngine;
using Constants;
using NortaVan.HSLib.Utils;

/// <summary>
/// 몬스터 타입별 기본 스테이트 클래스
/// </summary>
public class MonsterAttackDelayState : BaseMonsterState
{
    /// <summary>
    /// Grace period in seconds, added to the delay time, before a motionless walker counts as
    /// blocked.
    /// </summary>
    protected const float _MaxBlockedTime = 0.2f;

    /// <summary>
    /// Selects the branch in Enter and Update. Unless a subclass assigns it, it holds the enum's
    /// zero value, DelayTime.
    /// </summary>
    protected StateType _stateType;
    protected Vector3 _oldPosition;
    /// <summary>
    /// Counts consecutive seconds with no measurable movement. It is reset whenever the owner moves
    /// or a block is reported.
    /// </summary>
    protected float _positionBlockedTime;
    /// <summary>
    /// Snapshot of _AttackDelayTime taken in Enter, used to lengthen the blocked threshold.
    /// </summary>
    protected float _delayTime;
    protected bool _isTraceMove = true;
    protected bool _checkMoveBlocked = true;

    public MonsterAttackDelayState(MonsterRootBase owner) : base(owner) { }

    public override void Enter()
    {
        _delayTime  = _owner._AttackDelayTime;

        switch (_stateType)
        {
            case MonsterAttackDelayState.StateType.Animation:
                _owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.atk_idle_001), WrapMode.Loop, false);
                // Starts the loop at a random point in the clip, so monsters entering this state
                // together do not animate in lockstep.
                _owner._AnimationController.SetCureentClipTime(Random.Range(0f, _owner._AnimationController._CurClip.length));
                break;
            case MonsterAttackDelayState.StateType.DelayTime:
                var animName = _owner.GetIdleAnimationName();
                _owner._AnimationController.Play(animName, WrapMode.Loop,false);
                _owner._AnimationController.SetCureentClipTime(Random.Range(0f, _owner._AnimationController._CurClip.length));        // 일부러 막 돌린게다

                if (_isTraceMove == true && _owner._TargetObject != null )
                {
                    // Gap between the two bodies' outlines: centre distance minus both radii. With
                    // centres 3 apart and radii 0.5 and 1, the gap is 1.5 and the monster walks. A
                    // gap of 0.01 or less counts as already touching.
                    float distToTargetOutline = Vector3.Distance(_owner.transform.position, _owner._TargetObject.transform.position) - (_owner._Radius + _owner._TargetObject._Radius);
                    if ( distToTargetOutline > 0.01f )
                    {
                        _owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.walk_001), _owner._AtkSpeed, WrapMode.Loop, false);
                        _owner.transform.LookAt(_owner._TargetObject.transform);
                        _owner.SetMoveType(Actor.MoveType.Walk);
                        // The stop distance is the combined radius, so the walk ends when the
                        // outlines meet.
                        _owner._MoveController.MoveToTargetObject(_owner._TargetObject, _owner._Radius + _owner._TargetObject._Radius);
                    }
                }
                break;
            case MonsterAttackDelayState.StateType.Custom:
                this.EnterCustom();
                break;
        }
    }

    protected virtual void EnterCustom()
    {
    }

    public override void Update()
    {
        bool bLeave = false;

        switch (_stateType)
        {
            case MonsterAttackDelayState.StateType.Animation:
                // This state only reads _AttackDelayTime and leaves once it is zero or below.
                if (_owner._AttackDelayTime <= 0f)
                    bLeave = true;
                break;
            // The blocked check still runs on the frame that decides to leave, so the stop and
            // idle clip can apply just before the state change.
            case MonsterAttackDelayState.StateType.DelayTime:
                if (_owner._AttackDelayTime <= 0f)
                    bLeave = true;

                // 이동중에 멈췄다면
                if (CheckMoveBlocked())
                {
                    // A stalled walk is cancelled and the idle loop replaces the walk clip.
                    _owner._MoveController.Stop();
                    _owner._AnimationController.Play(_owner.GetIdleAnimationName(), WrapMode.Loop, false);
                }
                else
                {
                    if (_owner._TargetObject != null)
                    {
                        // Faces the target at the owner's own height, so the body turns only
                        // around the vertical axis.
                        _owner.transform.LookAt(new Vector3(_owner._TargetObject.transform.position.x,
                                                    _owner.transform.position.y, _owner._TargetObject.transform.position.z));
                    }
                }
                break;
            case MonsterAttackDelayState.StateType.Custom:
                bLeave = this.UpdateCustom();
                break;
        }

        if (bLeave == true)
            _owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
    }

    /// <summary>
    /// Returns true once the owner has stayed put for at least 0.2 s plus the delay captured at
    /// Enter. "Put" means squared movement below 1e-7. With a 1.0 s delay, 1.2 s of standing still
    /// is needed. The counter then restarts, so a continued stall reports again after another full
    /// period. Every path refreshes _oldPosition for the next frame's comparison.
    /// </summary>
    protected bool CheckMoveBlocked()
    {
        var xTrans = _owner.transform;
        float distanceSQR = (xTrans.position - _oldPosition).sqrMagnitude;
        // The squared distance avoids a square root. A threshold of 1e-7 corresponds to about
        // 0.0003 units of travel.
        if (distanceSQR < 0.0000001f)
        {
            _positionBlockedTime += Time.deltaTime;

            var maxBlockTime = MonsterAttackDelayState._MaxBlockedTime + _delayTime;
            if (_positionBlockedTime < maxBlockTime)
            {
                _oldPosition = xTrans.position;
                return false;
            }

            // Clearing the counter after a report means the next report needs another full
            // threshold of stillness.
            _positionBlockedTime = 0f;
            _oldPosition = xTrans.position;
            return true;
        }

        _positionBlockedTime = 0f;
        _oldPosition = xTrans.position;
        return false;
    }

    /// <summary>
    /// By default a Custom state ends on its first Update.
    /// </summary>
    protected virtual bool UpdateCustom()
    {
        return true;
    }

    /// <summary>
    /// Restores Run as the move type, undoing the Walk that Enter may have set. It halts both
    /// movement controllers whichever branch ran.
    /// </summary>
    public override void Leave()
    {
        base.Leave();
        _owner.SetMoveType ( Actor.MoveType.Run );

        _owner._MoveController.Stop();
        _owner._NavAgentController.Stop(false);
    }

    protected enum StateType
    {
        DelayTime,
        Animation,
        Custom
    }
}

/// <summary>
/// 보스 타입별 기본 스테이트 클래스
/// </summary>
public class BossMonsterAttackDelayState : MonsterAttackDelayState
{
    /// <summary>
    /// Forces the Custom branch, so the base Enter and Update route through EnterCustom and
    /// UpdateCustom.
    /// </summary>
    public BossMonsterAttackDelayState(MonsterRootBase owner) : base(owner)
    {
        _stateType = StateType.Custom;
    }

    public override void Enter()
    {
        // With Custom set, base.Enter only snapshots the delay and calls the empty EnterCustom, so
        // this stop is the rest of the entry behaviour.
        base.Enter();
        _owner._MoveController.Stop();
    }

    /// <summary>
    /// Leaves only when _AttackDelayTime is strictly below zero. Otherwise, with a target, it turns
    /// in place. More than 10 degrees off, it plays the matching turn clip and rotates at speed
    /// 100. Within 10 degrees, it stops and goes idle.
    /// </summary>
    protected override bool UpdateCustom()
    {
        bool bLeave = false;

        if (_owner._AttackDelayTime < 0f)
            bLeave = true;
        else
        {
            if (_owner._TargetObject != null)
            {
                var targetDir = _owner._TargetObject.transform.position - _owner.transform.position;
                // Flattening onto the ground plane keeps height differences out of the angle and
                // the side test.
                targetDir.y = 0f;
                targetDir = targetDir.normalized;

                // The sign of the cross product's y picks the side. Facing +z with the target at
                // +x gives y = 0*0 - 1*1 = -1, so a negative value means the target is on the
                // right.
                var vec = Vector3.Cross(targetDir, _owner.transform.forward);    // 방향을(사이각을) 구한다.
                
                var ang = Vector3.Angle(targetDir, _owner.transform.forward);

                if (ang > 10f)
                {
                    var speed = 100f;

                    if (vec.y < 0)     // 우측에 있으면 
                    {
                        var turnRightAnim = _owner._AnimationController.GetClipFullName(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.turnright_001));
                        // Comparing against the full clip name avoids restarting a turn clip that
                        // is already looping.
                        if (_owner._AnimationController._CurrentClipName != turnRightAnim)
                        {
                            _owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.turnright_001), WrapMode.Loop, false);
                        }
                    }
                    else
                    {
                        var turnLeftAnim = _owner._AnimationController.GetClipFullName(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.turnleft_001));
                        if (_owner._AnimationController._CurrentClipName != turnLeftAnim)
                        {
                            _owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.turnleft_001), WrapMode.Loop, false);
                        }
                    }

                    _owner._MoveController.RotateToTargetObject(_owner._TargetObject, speed);
                }
                else
                {
                    _owner._MoveController.Stop();
                    // The check compares against idle_001's full name, while the clip actually
                    // played is whatever GetIdleAnimationName returns.
                    var idleAnim = _owner._AnimationController.GetClipFullName(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.idle_001));
                    if (_owner._AnimationController._CurrentClipName != idleAnim)
                    {
                        var idleAnimationName = _owner.GetIdleAnimationName();
                        _owner._AnimationController.Play(idleAnimationName, WrapMode.Loop, false);
                    }
                }

            }
        }

        return bLeave;
    }
}
