/*
 * Builds a goblin berserker monster: it sets its type marks, agent radius, height, damage sound
 * and shadow, and binds an animation controller to its mesh. InitStateMachine registers a global
 * state and a set of states, mostly thin subclasses of the generic monster states, plus up to
 * three skill states that exist only when the data table holds a valid code for that skill slot.
 * Skills 1 and 2 spawn weapon and blade particles on animation events and delete them in Leave.
 * Skill 3 throws an axe projectile along a three-point path that explodes on arrival and spreads a
 * copy of the owner's buffs.
 */
using UnityEngine;

public class GoblinBerserk : MonsterRootBase
{
    public GoblinBerserk()
    {

    }

    /// <summary>
    /// Asks GoblinBerserkEffect first, passing whether mark 10 is set on the type flags; only a
    /// positive key is used, so a zero or negative key falls back to the base lookup.
    /// </summary>
    public override int GetEffectPathKey(string effectName)
    {
        int effectPathKey = GoblinBerserkEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, 10));

        if (0 < effectPathKey)
            return effectPathKey;

        return base.GetEffectPathKey(effectName);
    }

    /// <summary>
    /// The marks are OR-ed into the existing flags, so any marks already set are kept.
    /// </summary>
    protected override void SetTypes()
    {
        _ExistType |= Constants.ActorExistType.Normal;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    protected override void InitNavMeshAgent()
    {
        // Base setup runs first so the radius assigned below replaces whatever radius it set.
        base.InitNavMeshAgent();
        _NavAgentController.radius = GameUtil.GetRadius(0.0050f, this);
    }

    public override void InitActorParameter()
    {
        base.InitActorParameter();
        _damageSoundPathKey = GetDamageSoundPathKey();
        // Height scales linearly with the actor scale, e.g. scale 2 gives 0.015 * 2 = 0.03.
        _Height = 0.015f * _Scale;
    }

    public static int GetDamageSoundPathKey()
    {
        return 455401;
    }

    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        // Without a mesh object the method returns before creating the shadow or the animation
        // controller, so both stay unset for this actor.
        if (null == _PartsController._MeshObject)
            return;

        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1f, 0f, Constants.ShadowType.Default);
        // An animation controller already on the mesh is reused; one is added only when none is
        // found, so a mesh never gets two.
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();

        if (null == _AnimationController)
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

        // The controller receives the animation name prefix and the resource folder that the clip
        // names are resolved against.
        _AnimationController.Initialize(this, "goblin_berserk_", "Characters/" + "Monster/Goblin_Berserk/Animation/");
    }

    public override void InitStateMachine()
    {
        // The global state is set before any regular state, so every message reaching a state can
        // also pass through its sound handling.
        _StateMachine.SetGlobalState(new GoblinBerserkGlobalState(this));
        GoblinBerserkIdleState idleState = new GoblinBerserkIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);

        GoblinBerserkPatrolState patrolState = new GoblinBerserkPatrolState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);

        GoblinBerserkPrepareCombatState prepareCombatState = new GoblinBerserkPrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);

        GoblinBerserkMoveToPositionState moveToPositionState = new GoblinBerserkMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);

        GoblinBerserkChaseState chaseState = new GoblinBerserkChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);

        MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);

        // Each skill state is registered only when the data table holds a valid code in that slot,
        // so a monster whose data lacks a slot never gets that skill state and can't switch to it.
        if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {
            GoblinBerserkSkillActionState skillActionState = new GoblinBerserkSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillActionState);
            // The skill state receives the skill info and the buff list built from the same table
            // code, so its damage and buffs come from the data row and not from code.
            skillActionState.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this, null));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            GoblinBerserkSkillAction2State skill2Action = new GoblinBerserkSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skill2Action);
            skill2Action.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this, null));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
        {
            GoblinBerserkSkillAction3State skill3Action = new GoblinBerserkSkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skill3Action);
            skill3Action.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this, null));
        }

        GoblinBerserkAttackDelayState attackDelayState = new GoblinBerserkAttackDelayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);

        GoblinBerserkDamagedState damagedState = new GoblinBerserkDamagedState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);

        GoblinBerserkKnockBackState knockbackState = new GoblinBerserkKnockBackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockbackState);

        GoblinBerserkStunState stunState = new GoblinBerserkStunState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);

        GoblinBerserkReturnToSpawnPosState returnState = new GoblinBerserkReturnToSpawnPosState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnState);

        GoblinBerserkDieState dieState = new GoblinBerserkDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);

        GoblinBerserkNextActionThinkState nextThinkState = new GoblinBerserkNextActionThinkState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextThinkState);

        MonsterMagnetState magnetState = new MonsterMagnetState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnetState);

        MonsterStoneState stoneState = new MonsterStoneState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStone, stoneState);

        MonsterFrozenState frozenState = new MonsterFrozenState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozenState);

        MonsterFearState fearState = new MonsterFearState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFear, fearState);

        MonsterSleepState sleepState = new MonsterSleepState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorSleep, sleepState);

        MonsterArmorBreaked armorbreak = new MonsterArmorBreaked(this);
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorbreak);
        // Idle is entered last, after every state above has been registered.
        ChangeState(Constants.ObjectState.ActorIdle);
    }

    protected override float GetHpbarRatio()
    {
        return 0.7f;
    }

    public override string GetSkillAnimationName(int skillNum)
    {
        // Any skill number other than 1, 2 or 3 returns this empty string.
        string animName = string.Empty;

        switch (skillNum)
        {
            case 1:
                animName = MonsterRootBase._atk01;
                break;
            case 2:
                // Only skill 2 depends on the Elite mark: an elite actor plays "atk02_boss" and
                // every other actor plays the shared atk02 clip.
                bool bIsElite = GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Elite);

                if (false == bIsElite)
                    animName = MonsterRootBase._atk02;
                else
                    animName = "atk02_boss";
                break;
            case 3:
                animName = MonsterRootBase._atk03;
                break;
        }

        return animName;
    }
}

public class GoblinBerserkGlobalState : MonsterGlobalState
{
    public GoblinBerserkGlobalState(MonsterRootBase owner) : base(owner)
    {

    }

    /// <summary>
    /// Handles only PlaySound animation events, playing them through the owner's audio controller
    /// and reporting them as consumed; every other event goes to the base monster global state.
    /// </summary>
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool bResult = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent e = evt as AnimationEvent;
                    switch (e._AniEventType)
                    {
                        case AnimationEventType.PlaySound:
                            {
                                _owner._ObjectAudioController.PlaySound(e);
                                bResult = true;
                            }
                            break;
                    }
                }
                break;
        }

        if (true == bResult)
        {
            return true;
        }
        else
        {
            return base.OnMessage(senderObj, evt);
        }
    }
}

public class GoblinBerserkIdleState : MonsterIdleState
{
    public GoblinBerserkIdleState(MonsterRootBase owner) : base(owner)
    {

    }
}

public class GoblinBerserkPatrolState : MonsterPatrolState
{
    public GoblinBerserkPatrolState(MonsterRootBase owner) : base(owner)
    {

    }
}

public class GoblinBerserkPrepareCombatState : MonsterPrepareCombatState
{
    public GoblinBerserkPrepareCombatState(MonsterRootBase owner) : base(owner)
    {
    }
}

public class GoblinBerserkMoveToPositionState : MonsterMoveToPositionState
{
    public GoblinBerserkMoveToPositionState(MonsterRootBase owner) : base(owner)
    {
    }
}

public class GoblinBerserkChaseState : MonsterChaseState
{
    public GoblinBerserkChaseState(MonsterRootBase owner) : base(owner)
    {
    }
}

public class GoblinBerserkNextActionThinkState : MonsterNextActionThinkState
{
    public GoblinBerserkNextActionThinkState(MonsterRootBase owner) : base(owner)
    {
    }
}

public class GoblinBerserkSkillActionState : MonsterSkillStateBase
{
    /// <summary>
    /// The weapon transforms are looked up by bone name once and cached, while the particle handles
    /// are created by animation events and deleted in Leave.
    /// </summary>
    protected Transform _leftWeaponTransform;
    protected Transform _rightWeaponTransform;
    protected SimpleParticle _leftAxeGlow;
    protected SimpleParticle _rightAxeGlow;
    protected SimpleParticle _blade1;
    protected SimpleParticle _blade2;

    public GoblinBerserkSkillActionState(MonsterRootBase owner) : base(owner)
    {

    }

    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(1);
    }

    public override void Enter()
    {
        base.Enter();

        // Lookups happen only while the cached value is null, so a failed search is repeated on
        // each Enter and a found transform is kept for every later cast.
        if (null == _leftWeaponTransform)
            _leftWeaponTransform = GameUtil.FindTransformByName(_owner.transform, "weapon_l");

        if (null == _rightWeaponTransform)
            _rightWeaponTransform = GameUtil.FindTransformByName(_owner.transform, "weapon_r");
    }

    public override void Leave()
    {
        base.Leave();
        // The agent is stopped on every exit from the skill, whatever state comes next.
        _owner._NavAgentController.Stop(false);

        // Each particle is deleted through the manager by its hash code and then nulled, so a
        // second Leave, or a cast whose animation never spawned it, deletes nothing.
        if (null != _leftAxeGlow)
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_leftAxeGlow.GetHashCode());
            _leftAxeGlow = null;
        }
        
        if (null != _rightAxeGlow)
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_rightAxeGlow.GetHashCode());
            _rightAxeGlow = null;
        }

        if (null != _blade1)
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_blade1.GetHashCode());
            _blade1 = null;
        }

        if (null != _blade2)
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_blade2.GetHashCode());
            _blade2 = null;
        }
    }

    /// <summary>
    /// SpawnParticle events create particles but leave bResult false, so they are still forwarded
    /// to the base skill handler afterwards.
    /// </summary>
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool bResult = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent e = evt as AnimationEvent;
                    switch (e._AniEventType)
                    {
                        case AnimationEventType.SpawnParticle:
                            {
                                switch (e._KeyName)
                                {
                                    // A single "ax_glow" event spawns two glows, one parented to
                                    // each weapon, using separate left and right effect keys.
                                    case "ax_glow":
                                        _leftAxeGlow = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey("ax_glowL"), "AssetBundleCacheAutoDelete",
                                            _leftWeaponTransform);
                                        _rightAxeGlow = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey("ax_glowR"), "AssetBundleCacheAutoDelete",
                                            _rightWeaponTransform);
                                        break;
                                    // Blade particles are parented to the actor root, not a
                                    // weapon, and their effect key is the event key in lower case.
                                    case "atk01_blade1":
                                        _blade1 = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(e._KeyName.ToLower()), "AssetBundleCacheAutoDelete",
                                            _owner.transform);
                                        break;
                                    case "atk01_blade2":
                                        _blade2 = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(e._KeyName.ToLower()), "AssetBundleCacheAutoDelete",
                                            _owner.transform);
                                        break;
                                }
                            }
                            break;
                    }
                }
                break;
        }

        if (true == bResult)
        {
            return true;
        }
        else
        {
            return base.OnMessage(senderObj, evt);
        }
    }
}

/// <summary>
/// Same pattern as skill 1 with six blade slots and an aura; the cached weapon transforms and
/// particle handles are filled and cleared in the same way.
/// </summary>
public class GoblinBerserkSkillAction2State : MonsterSkillStateBase
{
    protected Transform _leftWeaponTransform;
    protected Transform _rightWeaponTransform;
    protected SimpleParticle _leftAxeGlow;
    protected SimpleParticle _rightAxeGlow;
    protected SimpleParticle _blade1;
    protected SimpleParticle _blade2;
    protected SimpleParticle _blade3;
    protected SimpleParticle _blade4;
    protected SimpleParticle _blade5;
    protected SimpleParticle _blade6;
    protected SimpleParticle _aura;

    public GoblinBerserkSkillAction2State(MonsterRootBase owner) : base(owner)
    {

    }

    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(2);
    }

    public override void Enter()
    {
        base.Enter();

        if (null == _leftWeaponTransform)
            _leftWeaponTransform = GameUtil.FindTransformByName(_owner.transform, "weapon_l");

        if (null == _rightWeaponTransform)
            _rightWeaponTransform = GameUtil.FindTransformByName(_owner.transform, "weapon_r");
    }

    public override void Leave()
    {
        base.Leave();
        _owner._NavAgentController.Stop(false);

        if (null != _leftAxeGlow)
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_leftAxeGlow.GetHashCode());
            _leftAxeGlow = null;
        }

        if (null != _rightAxeGlow)
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_rightAxeGlow.GetHashCode());
            _rightAxeGlow = null;
        }

        // The aura is deleted in Leave with the glows and blades, so none of these particles
        // outlasts the skill state.
        if (null != _aura)
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_aura.GetHashCode());
            _aura = null;
        }

        if (null != _blade1)
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_blade1.GetHashCode());
            _blade1 = null;
        }

        if (null != _blade2)
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_blade2.GetHashCode());
            _blade2 = null;
        }

        if (null != _blade3)
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_blade3.GetHashCode());
            _blade3 = null;
        }

        if (null != _blade4)
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_blade4.GetHashCode());
            _blade4 = null;
        }

        if (null != _blade5)
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_blade5.GetHashCode());
            _blade5 = null;
        }

        if (null != _blade6)
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_blade6.GetHashCode());
            _blade6 = null;
        }
    }

    public override void Update()
    {
        base.Update();
    }

    private float TargetIsRight(Transform target)
    {
        Vector3 side = _owner.transform.right;
        Vector3 targetDist = target.position - _owner.transform.position;
        targetDist = targetDist.normalized;

        return Vector3.Dot(side, targetDist);
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool bResult = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent e = evt as AnimationEvent;
                    switch (e._AniEventType)
                    {
                        case AnimationEventType.SpawnParticle:
                            {
                                switch (e._KeyName)
                                {
                                    case "ax_glow":
                                        _leftAxeGlow = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey("ax_glowL"), "AssetBundleCacheAutoDelete",
                                                                            _leftWeaponTransform);
                                        _rightAxeGlow = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey("ax_glowR"), "AssetBundleCacheAutoDelete",
                                                                            _rightWeaponTransform);
                                        break;
                                    // The aura is spawned from the "02_aura" event key on the
                                    // actor root; the blades follow the same rule as in skill 1.
                                    case "02_aura":
                                        _aura = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(e._KeyName.ToLower()), "AssetBundleCacheAutoDelete",
                                            _owner.transform);
                                        break;
                                    case "atk02_blade1":
                                        _blade1 = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(e._KeyName.ToLower()), "AssetBundleCacheAutoDelete",
                                            _owner.transform);
                                        break;
                                    case "atk02_blade2":
                                        _blade2 = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(e._KeyName.ToLower()), "AssetBundleCacheAutoDelete",
                                            _owner.transform);
                                        break;
                                    case "atk02_blade3":
                                        _blade3 = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(e._KeyName.ToLower()), "AssetBundleCacheAutoDelete",
                                            _owner.transform);
                                        break;
                                    case "atk02_blade4":
                                        _blade4 = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(e._KeyName.ToLower()), "AssetBundleCacheAutoDelete",
                                            _owner.transform);
                                        break;
                                    case "atk02_blade5":
                                        _blade5 = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(e._KeyName.ToLower()), "AssetBundleCacheAutoDelete",
                                            _owner.transform);
                                        break;
                                    case "atk02_blade6":
                                        _blade6 = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(e._KeyName.ToLower()), "AssetBundleCacheAutoDelete",
                                            _owner.transform);
                                        break;
                                }
                            }
                            break;
                    }
                }
                break;
        }

        if (true == bResult)
        {
            return true;
        }
        else
        {
            return base.OnMessage(senderObj, evt);
        }
    }
}

public class GoblinBerserkSkillAction3State : MonsterSkillStateBase
{
    protected Transform _rightWeaponTransform;
    /// <summary>
    /// Set when the skill animation starts and cleared at the Attack event and in Leave.
    /// </summary>
    protected bool _isTrace;
    protected SimpleEffect _atkEffect;
    /// <summary>
    /// Target position recorded during the skill; it stays at the world origin when no target has
    /// been seen since the last Enter.
    /// </summary>
    private Vector3 _targetPos;

    //위치이동 제한치
    protected float _maxLength = 0.08f;

    public GoblinBerserkSkillAction3State(MonsterRootBase owner) : base(owner)
    {

    }

    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(3);
    }

    public override void Enter()
    {
        // Reset before the base entry so a position from an earlier cast never carries over into
        // this one.
        _targetPos = Vector3.zero;
        if (null == _rightWeaponTransform)
            _rightWeaponTransform = GameUtil.FindTransformByName(_owner.transform, "weapon_r");

        base.Enter();
    }

    public override void StartSkillAnimation()
    {
        base.StartSkillAnimation();
        // The attack effect is parented to the actor and kept so Leave can delete it if the state
        // exits early.
        _atkEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("atk03"), "AssetBundleCacheAutoDelete",
            _owner.transform);
        _isTrace = true;
    }

    public override void TargetDelayAfterAction()
    {
        // The target position is captured only when a target exists; otherwise the value reset in
        // Enter stays.
        if (_owner._TargetObject != null)
            _targetPos = _owner._TargetObject.transform.position;
        base.TargetDelayAfterAction();
    }

    public override void Update()
    {
        base.Update();
        
    }

    public override void Leave()
    {
        base.Leave();
        _isTrace = false;
        // The effect is deleted by hash code and nulled so a repeated Leave deletes nothing.
        if (null != _atkEffect)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_atkEffect.GetHashCode());
            _atkEffect = null;
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool bResult = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent e = evt as AnimationEvent;
                    switch (e._AniEventType)
                    {
                        case AnimationEventType.MovingStart:
                            {
                                
                            }
                            break;
                        case AnimationEventType.MovingEnd:
                            {
                                
                            }
                            break;
                        // On the Attack event the axe is launched from the right weapon's current
                        // position as a separate projectile with its own small state machine.
                        case AnimationEventType.Attack:
                            {
                                _isTrace = false;
                                Vector3 weaponPos = _rightWeaponTransform.position;
                                // The throw distance is the actor-to-target distance minus the
                                // horizontal reach of the weapon, measured with the weapon dropped
                                // to the actor's height; e.g. target 0.10 away and weapon 0.01 out
                                // gives 0.09.
                                float distToTarget = Vector3.Distance(_owner.transform.position, _targetPos)
                                    - Vector3.Distance(_owner.transform.position, new Vector3(weaponPos.x, _owner.transform.position.y, weaponPos.z));
                                // Only an upper bound is applied: 0.09 from the example becomes
                                // 0.08, while shorter distances pass unchanged.
                                if (distToTarget > _maxLength)
                                    distToTarget = _maxLength;

                                // The path starts at the weapon, passes a point 40% of the
                                // distance ahead of it, and ends on the actor's height plane one
                                // full distance ahead, e.g. 0.032 and 0.08 along forward for a
                                // distance of 0.08.
                                Vector3[] path = new Vector3[3];
                                path[0] = weaponPos;
                                path[1] = weaponPos + _owner.transform.forward * distToTarget * 0.4f;
                                path[2] = new Vector3(weaponPos.x, _owner.transform.position.y, weaponPos.z) + _owner.transform.forward * distToTarget;
                                
                                // The projectile info is built from the owner and this skill's
                                // buff events, so the projectile carries the same buffs the skill
                                // was given.
                                var projInfo = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);
                                // The projectile runs a start, move and end state; the ready state
                                // is given a value of 0.0 and the move state performs the throw.
                                StateMachine<Constants.ObjectState, object> projTR = new StateMachine<Constants.ObjectState, object>();
                                ProjectileReadyState readyState = new ProjectileReadyState();
                                readyState.SetActionValue(0.0f);
                                projTR.AddState(Constants.ObjectState.CommonStart, readyState);

                                // The throw speed is read from the row of the skill code stored in
                                // this monster's skill-3 slot, not from the monster row itself.
                                int skillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill3_code");
                                float throwSpeed = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skillCode, "proj_spd");
                                // A missing or non-positive speed falls back to 20; either value
                                // is scaled by 0.01, so 20 becomes 0.2.
                                if (0 >= throwSpeed)
                                    throwSpeed = 20;
                                AxeThrowState throwState = new AxeThrowState();
                                // Arguments go in the order AxeThrowState.SetActionValue reads
                                // them: path, hit effect key, scale, attack speed, throw speed,
                                // and the actor's forward at launch.
                                throwState.SetActionValue(path, _owner.GetEffectPathKey("atk03_axehit"), _owner._Scale, _owner._AtkSpeed, (throwSpeed * 0.01f), _owner.transform.forward);
                                projTR.AddState(Constants.ObjectState.CommonMove, throwState);
                                projTR.AddState(Constants.ObjectState.CommonEnd, new ProjectileFinishState());
                                // The projectile is spawned at the weapon position with the axe
                                // effect as its visual and the three-state machine built above.
                                SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("atk03_axe"), "AssetBundleCacheAutoDelete", weaponPos, projInfo, projTR);
                                bResult = true;
                            }
                            break;
                    }
                }
                break;
        }

        if (true == bResult)
        {
            return true;
        }
        else
        {
            return base.OnMessage(senderObj, evt);
        }
    }

    //도끼던지기 이동스킬 + 이펙트
    public class AxeThrowState : BaseProjectileState
    {
        /// <summary>
        /// Filled once by SetActionValue before the state runs; the forward direction is a snapshot
        /// from launch time, so later turning by the thrower does not affect the axe.
        /// </summary>
        protected Vector3[] _path;
        protected int _explosionEffectPathKey;
        protected float _scale;
        protected float _atkSpeed = 1.0f;
        protected float _throwSpeed = 1.0f;
        protected Vector3 _ownerForward;

        /// <summary>
        /// The parameterless form is the one skill 3 uses, since it builds the state before any
        /// projectile exists.
        /// </summary>
        public AxeThrowState()
        {
        }

        public AxeThrowState(Projectile owner) : base(owner)
        {
        }

        /// <summary>
        /// Expects at least six arguments in a fixed order; a slot of the wrong boxed type leaves
        /// that field at its default, e.g. a double instead of a float keeps the throw speed at
        /// 1.0.
        /// </summary>
        public override void SetActionValue(params object[] args)
        {
            if (args[0] is Vector3[])
            {
                _path = (Vector3[])args[0];
            }
            if (args[1] is int)
            {
                _explosionEffectPathKey = (int)args[1];
            }
            if (args[2] is float)
            {
                _scale = (float)args[2];
            }
            // Attack speed is taken only when positive, so zero or a negative value keeps 1.0 and
            // the explosion animation never runs at zero or reversed speed.
            if (args[3] is float && 0 < (float)args[3])
            {
                _atkSpeed = (float)args[3];
            }
            if (args[4] is float)
            {
                _throwSpeed = (float)args[4];
            }
            if (args[5] is Vector3)
            {
                _ownerForward = (Vector3)args[5];
            }
        }

        public override void Enter()
        {
            base.Enter();
            // The projectile is faced along the thrower's launch forward before moving, so the axe
            // points the way it was thrown.
            _owner.transform.forward = _ownerForward;

            // SpeedBased makes HOTween read the throw speed as units per second instead of a
            // duration, so a 0.2 speed covers a 0.08 path in about 0.4 seconds; the path is linear
            // between its three points.
            Holoville.HOTween.HOTween.To(_owner.transform, _throwSpeed,
                new Holoville.HOTween.TweenParms().Prop("position", new Holoville.HOTween.Plugins.PlugVector3Path(_path, false, Holoville.HOTween.PathType.Linear)).SpeedBased().OnComplete(() =>
                {
                    // On arrival the model is hidden first, then the explosion fires, then the
                    // projectile moves to its end state.
                    _owner._ModelObject.SetActive(false);
                    Explosion();
                    _owner.ChangeState(Constants.ObjectState.CommonEnd);
                }));
        }

        //폭발 이펙트

        protected void Explosion()
        {
            // The owner's buffs are cloned before distribution, so handing them out on impact
            // leaves the projectile's own list unchanged.
            var explosionBuffs = GameUtil.CloneBuffList(_owner._Buffs);
            SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(explosionBuffs);
            SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_explosionEffectPathKey, "AssetBundleCacheAutoDelete",
                _owner.transform.position, _owner.transform.rotation);
            // The effect's root scale is reset to one and its facing set to the throw direction,
            // so neither the impact rotation nor the projectile scale carries over.
            effect._RootObject.transform.localScale = Vector3.one;
            effect.transform.forward = _ownerForward;
            effect.SetAnimationSpeed(_atkSpeed);
            // The explosion plays at the stored attack speed and removes itself one second after
            // creation.
            effect.SelfDestroy(1.0f);
        }
    }
}
/// <summary>
/// Registered only by the elite subclass below, when its skill-0 slot holds a valid code.
/// </summary>
public class GoblinBerserkSkillAction0State : MonsterSkillAction5Base
{
    public GoblinBerserkSkillAction0State(MonsterRootBase owner) : base(owner)
    {

    }
}

public class GoblinBerserkAttackDelayState : MonsterAttackDelayState
{
    public GoblinBerserkAttackDelayState(MonsterRootBase owner) : base(owner)
    {
    }
}

public class GoblinBerserkDamagedState : MonsterDamagedState
{
    public GoblinBerserkDamagedState(MonsterRootBase owner) : base(owner)
    {
    }
}

public class GoblinBerserkKnockBackState : MonsterKnockBackState
{
    public GoblinBerserkKnockBackState(MonsterRootBase owner) : base(owner)
    {
    }
}

public class GoblinBerserkStunState : MonsterStunState
{
    public GoblinBerserkStunState(MonsterRootBase owner) : base(owner)
    {
    }
}

public class GoblinBerserkReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
    public GoblinBerserkReturnToSpawnPosState(MonsterRootBase owner) : base(owner)
    {
    }
}

public class GoblinBerserkDieState : MonsterDieState
{
    public GoblinBerserkDieState(MonsterRootBase owner) : base(owner)
    {
    }
}
