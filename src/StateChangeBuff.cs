/*
 * One-shot buff that moves the receiver into one of three state-machine states and then finishes.
 * The state itself handles the duration, which it receives through GetParams. Subclasses set the
 * three states in their constructors and may override GetParams and ResetValue.
 */
using UnityEngine;

public class StateChangeBuff : Buff
{
    protected Constants.ObjectState _state = Constants.ObjectState.None;
    protected Constants.ObjectState _autoState = Constants.ObjectState.None;
    protected Constants.ObjectState _autoBattleState = Constants.ObjectState.None;

    public StateChangeBuff(BuffEvent buffEvent, ObjectBase receiver)
        : base(buffEvent, receiver)
    {

    }

    public override void Apply()
    {
        base.Apply();

        if (IsDie())
        {
            return;
        }

        // If the receiver is already in one of these states, its parameters are refreshed instead
        // of the state being entered again.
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
                // For the hero, the state changes only when CheckAbleOverlapState allows it.
                // Manual play picks a state by control type, and other control types change
                // nothing. Auto play picks the auto-battle state.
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
                // Other receivers use the auto-battle state when they are AI puppets and the plain
                // state otherwise.
                if (_Receiver.IsAIPuppet())
                {
                    _Receiver.ChangeState(_autoBattleState, true, GetParams());
                }
                else
                {
                    _Receiver.ChangeState(_state, true, GetParams());
                }
            }
        }

        // Reached on every path that passed the death check, including those where no state change
        // happened.
        _IsFinished = true;


    }

    protected virtual void ResetValue()
    {
        _Receiver._StateMachine._CurrentState.SetActionValue(GetParams());
    }

    protected virtual object[] GetParams()
    {
        // Default parameters are just the total time.
        return new object[1] { _BuffTotalTime };
    }
}
