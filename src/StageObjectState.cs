/*
 * Base states for stage objects. Each state keeps its owner and can play a sound. The global state
 * turns incoming buff events into TakeBuff calls and then chooses the next state from the outcome.
 */
using UnityEngine;


using OBTARIX;
using ClientCommon;

//------------------------------------------------------------------------------------------------------------------------
public class StageObjectStateBase : State<object>
{
    protected StageObjectBase _owner;

    protected StageObjectStateBase(StageObjectBase owner) { _owner = owner; }

    public void PlayObjectSound(int soundPathKey)
    {
        SingletonGameObjectBase<SoundManager>.Instance.Play(soundPathKey, 1f);
    }
}

//------------------------------------------------------------------------------------------------------------------------
public class StageObjectGlobalStateBase : StageObjectStateBase
{
    public StageObjectGlobalStateBase(StageObjectBase owner) : base(owner) { }

    public override bool OnMessage(object sender, BaseEvent evt)
    {
        bool isHandled = false;

        switch (evt._commonEventType)
        {
            // Any BuffEvent-typed message counts as handled, even if the cast yields null and
            // nothing is applied.
            case CommonEventType.BuffEvent:
                BuffEvent buffEvent = evt as BuffEvent;
                TakeBuff(buffEvent);
                isHandled = true;
                break;
        }

        return isHandled;
    }

    void TakeBuff(BuffEvent buffEvent)
    {
        if (buffEvent == null)
            return;

        // Buffs arriving while the object is being destroyed are dropped.
        if (_owner._StateMachine._CurrentKey == Constants.ObjectState.StageObjectDestroy)
            return;

        _owner.TakeBuff(buffEvent);

        // Only damage buffs change state. A dead object is destroyed and counted in the stage's
        // prop-destroy tally; otherwise it plays its damaged state. Other buffs apply with no
        // state change.
        if (Buff.IsDamageBuff(buffEvent._BuffCode))
        {
            if (_owner._IsDie)
            {
                _owner.ChangeState(Constants.ObjectState.StageObjectDestroy);
                SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.UpdatePropDestroyCount(_owner._ObjectCode); // 오브젝트 파괴 개수 증가
            }
            else
                _owner.ChangeState(Constants.ObjectState.StageObjectDamaged);
        }
    }
}
