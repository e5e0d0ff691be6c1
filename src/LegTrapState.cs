/*
 * Runs a leg trap as a one-shot trap: it idles until a target is set, attacks once and then
 * disappears. The attack applies its buffs when the StartAni animation event arrives. Once the
 * attack clip stops, the trap removes itself from the object manager and starts a disappear
 * component. A global state moves the trap to the end state once the stage completes.
 */
using UnityEngine;
using System.Collections.Generic;
using Cs;

public class LegTrapBaseState : State<object>
{
    protected LegTrap _owner;
    public LegTrapBaseState(ObjectBase owner)
    {
        // The owner is cast with as, so an object that is not a LegTrap leaves _owner null.
        _owner = owner as LegTrap;
    }
}

public class LegTrapGlobalState : LegTrapBaseState
{
    public LegTrapGlobalState(ObjectBase owner) : base(owner)
    {
    }

    public override void Update()
    {
        // Checking the current key keeps the end state from being re-entered on every update after
        // the stage completes.
        if (_owner.IsStageComplete() == true && _owner._StateMachine._CurrentKey != Constants.ObjectState.CommonEnd)
            _owner.ChangeState(Constants.ObjectState.CommonEnd);
    }
}

public class LegTrapIdleState : LegTrapBaseState
{
    public LegTrapIdleState(ObjectBase owner) : base(owner)
    { 
    }

    public override void Enter() 
    {
        _owner._AnimationController.Play("idle", WrapMode.Loop);
    }

    public override void Update() 
    {
        // SettingTarget is polled on every update, and the first true result starts the attack.
        if (_owner.SettingTarget() == true)
            _owner.ChangeState(Constants.ObjectState.CommonAttack);
    }
}

public class LegTrapAttackState : LegTrapBaseState
{
    public LegTrapAttackState(ObjectBase owner) : base(owner)
    { 
    }

    public override void Enter() 
    {
        _owner._ObjectAudioController.PlaySound(454406);
        _owner._AnimationController.Play("atk01", WrapMode.Once);
    }

    public override void Update() 
    {
        // Once the clip has finished, the trap goes straight to CommonDie, so it attacks only once
        // per life.
        if (_owner._AnimationController._IsPlaying == false)
        {
            _owner.ChangeState(Constants.ObjectState.CommonDie);
        }
    }

    /// <summary>
    /// Only the StartAni animation event applies the buffs and returns true; every other event
    /// returns false.
    /// </summary>
    public override bool OnMessage(object sender, BaseEvent evt)
    {
        bool isClear = false;
        CommonEventType eventType = evt._commonEventType;

        switch (eventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent animationEvt = evt as AnimationEvent;
                    switch (animationEvt._AniEventType)
                    {
                        case AnimationEventType.StartAni:
                            {
                                System.Collections.Generic.List<BuffEvent> buffEvents = GameUtil.CloneBuffList(_owner._BuffEvents);
                                _owner.SetSendBuffEvents(buffEvents);

                                // AutoDistributionBuffs chooses the targets itself and returns
                                // them, and that list drives the hero check below.
                                List<ObjectBase> objList = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEvents);
                                if (objList.Count > 0 && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field)
                                {
                                    if (objList.Contains(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot) == true)
                                    {
                                        SingletonGameObjectBase<FieldPlayManager>.Instance._FieldMissionManager.OnMissionMessage(FieldMissionType.Trap);
                                    }
                                }

                                isClear = true;
                            }
                            break;
                    }
                }
                break;
        }
        return isClear;
    }
}

public class LegTrapDisappearState : LegTrapBaseState
{
    public LegTrapDisappearState(ObjectBase owner)
        : base(owner)
    { }

    public override void Enter() 
    {
        // The trap is removed from the object manager first, and only then is a DisappearObject
        // added to its GameObject with a 0.5 value and no callback.
        SingletonGameObjectBase<ObjectManager>.Instance.RemoveObject(_owner._UniqueCode);

        DisappearObject disappear = _owner.gameObject.AddComponent<DisappearObject>();
        disappear.Init(0.5f, null);
    }
}

public class LegTrapEndGameState : LegTrapBaseState
{
    public LegTrapEndGameState(ObjectBase owner)
        : base(owner)
    { }

    public override void Enter()
    {
        _owner._AnimationController.Play("idle", WrapMode.Loop);
    }
}
