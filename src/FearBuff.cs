/*
 * Fear state buff whose state receives the duration and a start position, both when first entered
 * and when refreshed.
 */
using UnityEngine;

public class FearBuff : StateChangeBuff
{
    public FearBuff(BuffEvent buffEvent, ObjectBase receiver)
        : base(buffEvent, receiver)
    {
        _state = Constants.ObjectState.ActorFear;
        _autoState = Constants.ObjectState.AutoPlayerFear;
        _autoBattleState = Constants.ObjectState.AutoPlayerFear;
    }

    protected Vector3 GetStartPos()
    {
        // Prefers the real owner's position, then the event's target position, and falls back to
        // the receiver's own position.
        Vector3 pos = _Receiver.transform.position;

        if (_buffEvent.GetRealOwner())
        {
            pos = _buffEvent.GetRealOwner().transform.position;
        }
        else if (_buffEvent._TargetPos != null)
        {
            pos = _buffEvent._TargetPos.Value;
        }

        return pos;
    }

    protected override object[] GetParams()
    {

        return new object[2] { _BuffTotalTime, GetStartPos() };
    }

    protected override void ResetValue()
    {
        // Builds the same two-value array as GetParams and hands it to the state already running.
        _Receiver._StateMachine._CurrentState.SetActionValue(new object[2] { _BuffTotalTime, GetStartPos() });
    }
}
