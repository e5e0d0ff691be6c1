/*
 * Supplies the states a KoboldHallebardier state machine runs; most classes only hand the owner to
 * a generic monster state. The global state plays sound for PlaySound animation events and passes
 * everything else to its base. The three skill states take attack animation 1, 2 or 3 from the
 * owner and create an effect through EffectManager using a key from the owner's GetEffectPathKey.
 * In Leave they delete that effect with zero delay and call Stop(false) on the nav agent
 * controller. The skill 3 state also gives elites super armor and a second, linked effect.
 */
using UnityEngine;
using OBTARIX;

#region State Class

//==================================================================================================
// Global State
//==================================================================================================
public class KoboldHallebardierGlobalState : MonsterGlobalState
{
    public KoboldHallebardierGlobalState(MonsterRootBase owner)
            : base(owner)
    { }


    /// <summary>
    /// Only an AnimationEvent of type PlaySound is consumed here and returns true; every other
    /// event reaches MonsterGlobalState.OnMessage.
    /// </summary>
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isMessageProcessed = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent aniEvent = evt as AnimationEvent;

                    switch (aniEvent._AniEventType)
                    {
                        case AnimationEventType.PlaySound:
                            // The whole event is handed to the owner's audio controller.
                            _owner._ObjectAudioController.PlaySound(aniEvent);
                            isMessageProcessed = true;
                            break;
                    }
                    break;
                }
        }

        if (isMessageProcessed)
            return true;

        return base.OnMessage(senderObj, evt);
    }
}


//==================================================================================================
// Idle State
//==================================================================================================
public class KoboldHallebardierIdleState : MonsterIdleState
{
    /// <summary>
    /// Adds nothing to MonsterIdleState; the same holds for every state class here that only
    /// forwards the owner.
    /// </summary>
    public KoboldHallebardierIdleState(MonsterRootBase owner)
            : base(owner)
    {
    }
}


//==================================================================================================
// Patrol State
//==================================================================================================
public class KoboldHallebardierPatrolState : MonsterPatrolState
{
    public KoboldHallebardierPatrolState(MonsterRootBase owner)
        : base(owner)
    { }
}


//==================================================================================================
// PrepareCombat State 
//==================================================================================================
public class KoboldHallebardierPrepareCombatState : MonsterPrepareCombatState
{
    public KoboldHallebardierPrepareCombatState(MonsterRootBase owner)
            : base(owner)
    { }
}


//==================================================================================================
// MoveToPosition State
//==================================================================================================
public class KoboldHallebardierMoveToPositionState : MonsterMoveToPositionState
{
    public KoboldHallebardierMoveToPositionState(MonsterRootBase owner)
            : base(owner)
    { }
}

//==================================================================================================
// Chase State
//==================================================================================================
public class KoboldHallebardierChaseState : MonsterChaseState
{
    public KoboldHallebardierChaseState(MonsterRootBase owner)
            : base(owner)
    { }
}


//==================================================================================================
// NextActionThink State
//==================================================================================================
public class KoboldHallebardierNextActionThinkState : MonsterNextActionThinkState
{
    public KoboldHallebardierNextActionThinkState(MonsterRootBase owner)
            : base(owner)
    { }
}


//==================================================================================================
// SkillAction State
//==================================================================================================
public class KoboldHallebardierSkillActionState : MonsterSkillStateBase
{
    /// <summary>
    /// Created when the skill animation starts and kept so Leave can delete it.
    /// </summary>
    protected SimpleEffect _effect = null;

    public KoboldHallebardierSkillActionState(MonsterRootBase owner)
            : base(owner)
    { }


    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(1);
    }


    public override void Enter()
    {
        base.Enter();
    }


    public override void StartSkillAnimation()
    {
        base.StartSkillAnimation();

        // The effect is parented to the owner's transform. For a KoboldHallebardier owner,
        // "attack_01" resolves to 557000 from the boss table or 556900 otherwise.
        _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("attack_01"), "AssetBundleCacheAutoDelete", _owner.transform, null);
    }


    /// <summary>
    /// The effect is deleted by its hash code with no delay, and the field is cleared so a second
    /// Leave skips it. The nav agent is stopped last.
    /// </summary>
    public override void Leave()
    {
        base.Leave();

        if (_effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode(), 0f);
            _effect = null;
        }

        _owner._NavAgentController.Stop(false);
    }
}


//==================================================================================================
// SkillAction2 State
//==================================================================================================
public class KoboldHallebardierSkillAction2State : MonsterSkillStateBase
{
    protected SimpleEffect _effect = null;
    /// <summary>
    /// When true, the attack_02 effect is scaled up by 1.6.
    /// </summary>
    protected bool _isElite;

    public KoboldHallebardierSkillAction2State(MonsterRootBase owner)
            : base(owner)
    { }


    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(2);
    }


    public override void Enter()
    {
        base.Enter();
    }


    /// <summary>
    /// Unlike skill 1, Stop(false) runs before the effect is deleted; both happen after base.Leave.
    /// </summary>
    public override void Leave()
    {
        base.Leave();

        _owner._NavAgentController.Stop(false);

        if (_effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode(), 0f);
            _effect = null;
        }
    }


    public override void Update()
    {
        base.Update();
    }


    /// <summary>
    /// The attack_02 effect is created when the animation sends a SpawnEffect event keyed
    /// "attack_02", not when the animation starts. Other keys and event types go to base.
    /// </summary>
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isMessageProcessed = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent aniEvent = evt as AnimationEvent;

                    switch (aniEvent._AniEventType)
                    {
                        case AnimationEventType.SpawnEffect:
                            switch (aniEvent._KeyName)
                            {
                                case "attack_02":
                                    // A repeated "attack_02" event replaces the _effect reference,
                                    // and Leave then deletes only the effect that reference points
                                    // to.
                                    _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(aniEvent._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _owner.transform, null);
                                    if (_isElite)
                                        _effect.transform.localScale *= 1.6f;
                                    isMessageProcessed = true;
                                    break;

                            }
                            break;
                    }
                    break;
                }
        }

        if (isMessageProcessed)
            return true;

        return base.OnMessage(senderObj, evt);
    }
}


//==================================================================================================
// SkillAction3 State
//==================================================================================================
public class KoboldHallebardierSkillAction3State : MonsterSkillStateBase
{
    protected SimpleEffect _effect = null;
    /// <summary>
    /// A second effect, made only for elites and attached to the owner's Dummy001 transform.
    /// </summary>
    protected SimpleEffect _linkDummyEff = null;

    public KoboldHallebardierSkillAction3State(MonsterRootBase owner)
            : base(owner)
    { }


    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(3);
    }


    public override void Enter()
    {
        base.Enter();
    }


    /// <summary>
    /// For an owner whose _ExistType carries the Elite flag, super armor is switched on before any
    /// effect is created and stays on until Leave.
    /// </summary>
    public override void StartSkillAnimation()
    {
        base.StartSkillAnimation();

        if (GameUtil.IsMarked((int)_owner._ExistType, (int)Constants.ActorExistType.Elite))
            _owner.SetSuperArmor(true);

        _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("attack_03"), "AssetBundleCacheAutoDelete", _owner.transform, null);

        bool elite = GameUtil.IsMarked((int)_owner._ExistType, (int)Constants.ActorExistType.Elite);

        if (elite)
        {
            Transform dummy001 = GameUtil.FindTransformByName(_owner.transform, "Dummy001");
            // If no Dummy001 transform is found, no link effect is made and _linkDummyEff stays
            // null. For a non-boss owner, "attack_03_link" is missing from the normal table, so
            // the key comes from base.GetEffectPathKey.
            if (dummy001 != null)
                _linkDummyEff = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("attack_03_link"), "AssetBundleCacheAutoDelete", dummy001, null);
        }
    }


    public override void Leave()
    {
        base.Leave();
        // Super armor is cleared for every owner, elite or not, because Leave does not recheck the
        // flag.
        _owner.SetSuperArmor(false);

        _owner._NavAgentController.Stop(false);

        if (_effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode(), 0f);
            _effect = null;
        }

        if (_linkDummyEff != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_linkDummyEff.GetHashCode(), 0f);
            _linkDummyEff = null;
        }
    }


    /// <summary>
    /// No event is consumed here; isMessageProcessed stays false, so SpawnEffect and every other
    /// message go to base.OnMessage.
    /// </summary>
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isMessageProcessed = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent aniEvent = evt as AnimationEvent;

                    switch (aniEvent._AniEventType)
                    {
                        case AnimationEventType.SpawnEffect:
                            break;
                    }
                    break;
                }
        }

        if (isMessageProcessed)
            return true;

        return base.OnMessage(senderObj, evt);
    }
}


//==================================================================================================
// SkillAction0 State
//==================================================================================================
public class KoboldHallebardierSkillAction0State : MonsterSkillAction5Base
{
    /// <summary>
    /// Registered only by KoboldHallebardier_Elite under ActorSkillAction0; all its behaviour comes
    /// from MonsterSkillAction5Base.
    /// </summary>
    public KoboldHallebardierSkillAction0State(MonsterRootBase owner)
            : base(owner)
    { }
}


//==================================================================================================
// AttackDelay State
//==================================================================================================
public class KoboldHallebardierAttackDelayState : MonsterAttackDelayState
{
    public KoboldHallebardierAttackDelayState(MonsterRootBase owner)
            : base(owner)
    { }
}


//==================================================================================================
// Damaged State
//==================================================================================================
public class KoboldHallebardierDamagedState : MonsterDamagedState
{
    public KoboldHallebardierDamagedState(MonsterRootBase owner)
            : base(owner)
    { }
}


//==================================================================================================
// KnockBack State
//==================================================================================================
public class KoboldHallebardierKnockBackState : MonsterKnockBackState
{
    public KoboldHallebardierKnockBackState(MonsterRootBase owner)
            : base(owner)
    { }
}


//==================================================================================================
// Stun State
//==================================================================================================
public class KoboldHallebardierStunState : MonsterStunState
{
    public KoboldHallebardierStunState(MonsterRootBase owner)
            : base(owner)
    { }
}


//==================================================================================================
// Return To SpawnPos State
//==================================================================================================
public class KoboldHallebardierReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
    public KoboldHallebardierReturnToSpawnPosState(MonsterRootBase owner)
            : base(owner)
    { }
}


//==================================================================================================
// Die State
//==================================================================================================
public class KoboldHallebardierDieState : MonsterDieState
{
    public KoboldHallebardierDieState(MonsterRootBase owner)
            : base(owner)
    { }
}

#endregion
