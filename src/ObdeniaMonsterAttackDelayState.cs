/*
 * Holds a monster between attacks in one of three ways, chosen by _stateType. It can play an
 * attack-idle clip once, wait out the owner's attack delay while optionally walking to its target,
 * or defer to EnterCustom and UpdateCustom in subclasses. Update decides when the wait is over and
 * hands control to the next-action decision, or to the order-ready state when the owner is playing
 * by order. Leave restores the run move type and stops movement, undoing the walk set during
 * Enter.
 */
using System;
using UnityEngine;

public class ObdeniaMonsterAttackDelayState : ObdeniaBaseMonsterState
{
    protected enum StateType
    {
        DelayTime = 0,
        Animation = 1,
        Custom = 2,
    }

    /// <summary>
    /// Left unassigned, this field holds 0, so a subclass that never sets it gets the DelayTime
    /// behaviour.
    /// </summary>
    protected StateType _stateType;
    protected bool _isTraceMove = true;



    public ObdeniaMonsterAttackDelayState(MonsterRootBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        switch (_stateType)
        {
            case StateType.Animation:
                _owner._AnimationController.Play(Constants.ActorCommonAniName.atk_idle_001.FastToString(), WrapMode.Once);
                // Starting at a random point in the clip shortens the wait by a random amount, so
                // several monsters do not move in step.
                _owner._AnimationController.SetCureentClipTime(UnityEngine.Random.Range(0.0f, _owner._AnimationController._CurClip.length));
                break;

            case StateType.DelayTime:
                _owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.FastToString());
                _owner._AnimationController.SetCureentClipTime(UnityEngine.Random.Range(0.0f, _owner._AnimationController._CurClip.length));

                if (_isTraceMove && _owner._TargetObject != null)
                {
                    // The walk clip replaces the idle clip that was just started, and the move is
                    // given the sum of both radii as its distance.
                    _owner._AnimationController.Play(Constants.ActorCommonAniName.walk_001.FastToString());

                    _owner.transform.LookAt(_owner._TargetObject.transform);

                    _owner.SetMoveType(Actor.MoveType.Walk);
                    _owner._MoveController.MoveToTargetObject(_owner._TargetObject, _owner._Radius + _owner._TargetObject._Radius);
                }
                break;

            case StateType.Custom:
                EnterCustom();
                break;
        }
    }

    protected virtual void EnterCustom() { }

    public override void Update()
    {
        bool isCompleteState = false;

        switch (_stateType)
        {
            case StateType.Animation:
                if (!_owner._AnimationController._IsPlaying) isCompleteState = true;
                break;

            case StateType.DelayTime:
                if (_owner._AttackDelayTime <= 0.0f) isCompleteState = true;

                if (_owner._TargetObject != null)
                {
                    // The look point keeps the owner's own height, so the owner turns only around
                    // the vertical axis.
                    _owner.transform.LookAt(new Vector3(_owner._TargetObject.transform.position.x, _owner.transform.position.y, _owner._TargetObject.transform.position.z));
                }
                break;

            case StateType.Custom:
                isCompleteState = UpdateCustom();
                break;
        }

        if (isCompleteState)
        {
            // 명령 처리를 설정하지 않았다면..
            if (!_owner.IsPlayingByOrder())
            {
                _owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
            }
            else
            {
                _owner.ChangeState(Constants.ObjectState.ActorReadyOrder);
            }
        }
    }

    /// <summary>
    /// Returning true by default makes a Custom state without an override finish on its first
    /// Update.
    /// </summary>
    protected virtual bool UpdateCustom() { return true; }

    public override void Leave()
    {
        base.Leave();

        _owner.SetMoveType(Actor.MoveType.Run);
        _owner._MoveController.Stop();
    }
}
