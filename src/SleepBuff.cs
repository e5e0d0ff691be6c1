/*
 * Sleep state buff that only names its three states and relies on the base Apply and its duration
 * parameter.
 */
using UnityEngine;

public class SleepBuff : StateChangeBuff
{
    public SleepBuff(BuffEvent buffEvent, ObjectBase receiver)
        : base(buffEvent, receiver)
    {
        _state = Constants.ObjectState.ActorSleep;
        _autoState = Constants.ObjectState.AutoPlayerSleep;
        _autoBattleState = Constants.ObjectState.AutoPlayerSleep;
    }
}
