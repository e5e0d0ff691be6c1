/*
 * Runs a leg trap with the same one-shot cycle as the LegTrap states: idle, a single attack, then
 * disappearing. It adds a ready-order state. Idle waits for SettingTarget to succeed, then uses
 * IsPlayByOrder to choose between attacking and parking in CommonReadyOrder. The ready-order state
 * returns to idle once IsPlayByOrder gives false, and the global state moves the trap to CommonEnd
 * when the stage completes.
 */
using UnityEngine;
using System.Collections.Generic;
using Cs;

public class ObdeniaLegTrapBaseState : State<object>
{
    protected LegTrap _owner;
    public ObdeniaLegTrapBaseState(ObjectBase owner)
    {
        // The owner is cast with as, so a non-LegTrap owner leaves _owner null, and IsPlayByOrder
        // then returns true.
        _owner = owner as LegTrap;
    }
    
    /// <summary>
    /// Returns false only during a live stage on the client that PartyNetManager marks as net
    /// master; in every other case it returns true, and the trap waits in ready order instead of
    /// attacking.
    /// </summary>
    public bool IsPlayByOrder()
    {
        //주문 상태에서는 공격하지 않아야 한다.
        if (_owner != null && !_owner.IsStageComplete() && SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster)
        {
            return false;
        }

        return true;
    }
}

public class ObdeniaLegTrapGlobalState : ObdeniaLegTrapBaseState
{
    public ObdeniaLegTrapGlobalState(ObjectBase owner) : base(owner)
    {
    }

    public override void Update()
    {
        // Checking the current key keeps CommonEnd from being re-entered on every update after the
        // stage completes.
        if (_owner.IsStageComplete() == true && _owner._StateMachine._CurrentKey != Constants.ObjectState.CommonEnd)
            _owner.ChangeState(Constants.ObjectState.CommonEnd);
    }
}

public class ObdeniaLegTrapIdleState : ObdeniaLegTrapBaseState
{
    public ObdeniaLegTrapIdleState(ObjectBase owner) : base(owner)
    { 
    }

    public override void Enter() 
    {
        _owner._AnimationController.Play("idle", WrapMode.Loop);
    }

    public override void Update() 
    {
        // A target is acquired before the order check, so on a client that is not net master
        // SettingTarget still runs on every update until it succeeds.
        if (_owner.SettingTarget() == true)
        {
            //주문 상태에서는 공격하지 않아야 한다.
            if (IsPlayByOrder())
            {
                _owner.ChangeState(Constants.ObjectState.CommonReadyOrder);
            }
            else
            {
                _owner.ChangeState(Constants.ObjectState.CommonAttack);
            }
        }
    }
}

public class ObdeniaLegTrapAttackState : ObdeniaLegTrapBaseState
{
    public ObdeniaLegTrapAttackState(ObjectBase owner) : base(owner)
    { 
    }

    public override void Enter() 
    {
        _owner._ObjectAudioController.PlaySound(454406);
        _owner._AnimationController.Play("atk01", WrapMode.Once);
    }

    public override void Update() 
    {
        // Once the one-shot clip finishes, the trap goes straight to CommonDie, so it attacks only
        // once.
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

                                // AutoDistributionBuffs chooses and returns the targets, and the
                                // hero mission check below uses that list.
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

public class ObdeniaLegTrapDisappearState : ObdeniaLegTrapBaseState
{

    public ObdeniaLegTrapDisappearState(ObjectBase owner) : base(owner)
    { 
    }

    public override void Enter() 
    {
        // The trap is removed from the object manager before a DisappearObject is added with a 0.5
        // value and no callback.
        SingletonGameObjectBase<ObjectManager>.Instance.RemoveObject(_owner._UniqueCode);

        DisappearObject disappear = _owner.gameObject.AddComponent<DisappearObject>();
        disappear.Init(0.5f, null);
    }
}


public class ObdeniaLegTrapEndGameState : ObdeniaLegTrapBaseState
{
    public ObdeniaLegTrapEndGameState(ObjectBase owner) : base(owner)
    { 
    }

    public override void Enter()
    {
        _owner._AnimationController.Play("idle", WrapMode.Loop);
    }
}



//주문 대기
public class ObdeniaLegTrapReadyOrderState : ObdeniaLegTrapBaseState
{
    public ObdeniaLegTrapReadyOrderState(ObjectBase owner) : base(owner)
    {
    }
    
    public override void Enter()
    {
        // Loops the idle clip while the trap waits.
        _owner._AnimationController.Play("idle", WrapMode.Loop);
    }

    public override void Update()
    {
        // Once IsPlayByOrder turns false, the trap returns to CommonIdle, which must acquire a
        // target again before attacking.
        if (!IsPlayByOrder())
        {
            _owner.ChangeState(Constants.ObjectState.CommonIdle);
        }
    }

}
