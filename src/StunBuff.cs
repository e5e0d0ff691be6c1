/*
 * Stun state buff that repeats StateChangeBuff.Apply inline instead of calling it, with two
 * differences. It stops early when the receiver is not an Actor, and non-hero receivers first go
 * through their stun resistance. Resistance can cancel the stun, turn it into a damaged reaction,
 * or let the normal stun state through.
 */
using UnityEngine;

public class StunBuff : StateChangeBuff
{
    public StunBuff(BuffEvent buffEvent, ObjectBase receiver)
        : base(buffEvent, receiver)
    {
        _state = Constants.ObjectState.ActorStun;
        _autoState = Constants.ObjectState.AutoPlayerStun;
        _autoBattleState = Constants.ObjectState.AutoPlayerStun;
    }

    public override void Apply()
    {
        if (IsDie())
        {
            return;
        }

        // Replaces base.Apply's caching; a non-Actor receiver returns here without _IsFinished
        // being set.
        if (IsOnlyActor())
        {
            _ReceiveActor = _Receiver as Actor;
            if (_ReceiveActor == null)
            {
                return;
            }
        }

        if (_Receiver._StateMachine._CurrentKey == _state ||
            _Receiver._StateMachine._CurrentKey == _autoState ||
            _Receiver._StateMachine._CurrentKey == _autoBattleState)
        {
            ResetValue();
        }
        else
        {
            if (_Receiver.IsHero())
            {
                if (_ReceiveActor.CheckAbleOverlapState())
                {
                    switch (SingletonBase<GameInfo>.Instance._autoPlayType)
                    {
                        case AutoPlayType.None:
                            if (SingletonBase<GameInfo>.Instance._ControlTtype == GameControlType.MoveController)
                            {
                                _Receiver.ChangeState(_state, true, GetParams());
                            }
                            else if (SingletonBase<GameInfo>.Instance._ControlTtype == GameControlType.ScreenTouch)
                            {
                                _Receiver.ChangeState(_autoState, true, GetParams());
                            }
                            break;
                        case AutoPlayType.Auto:
                            _Receiver.ChangeState(_autoBattleState, true, GetParams());
                            break;
                    }
                }
            }
            else
            {
                // Non-hero receivers pick their reaction from _StunResistance read as an
                // ApraxicStateReplace value.
                switch ((Constants.ApraxicStateReplace)(int)_ReceiveActor._StunResistance)
                {
                    case Constants.ApraxicStateReplace.Immunity:
                        // Immunity finishes the buff with no state change.
                        _IsFinished = true;
                        return;
                    case Constants.ApraxicStateReplace.Damaged:
                        // Damaged plays the damage reaction instead, passing _BuffValue rather
                        // than the duration array; AI puppets use the auto-player variant.
                        if (_Receiver.IsAIPuppet())
                        {
                            _Receiver.ChangeState(Constants.ObjectState.AutoPlayerDamaged, true
                                                            , _BuffValue);
                        }
                        else
                        {
                            _Receiver.ChangeState(Constants.ObjectState.ActorDamaged, true
                                                            , _BuffValue);
                        }
                        break;
                    default:
                        // Any other resistance value applies the stun the same way StateChangeBuff
                        // does.
                        if (_Receiver.IsAIPuppet())
                        {
                            _Receiver.ChangeState(_autoBattleState, true, GetParams());
                        }
                        else
                        {
                            _Receiver.ChangeState(_state, true, GetParams());
                        }
                        break;
                }
            }
        }

        // Every path that reaches here marks the buff done; the stun's length is carried in the
        // state's parameters.
        _IsFinished = true;
    }
}
