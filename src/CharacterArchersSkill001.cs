/*
 * Implements the archer's arrow shower skill on top of a shared archer skill base. The base gives
 * the archer super armor and swaps its nav agent avoidance priority on Enter, then restores both
 * on Leave. The skill grants invincibility from table data scaled by attack speed and reacts to
 * animation events: key 001A attaches a shooting effect to the archer, and key 001B spawns an
 * effect projectile ahead of the archer with its own state machine. The nested global state ends
 * that projectile when its shooter dies and applies buffs on the projectile's animation events,
 * and the nested play state adds a sound at higher effect levels.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;
using HS.Quest;

public class ArcherSkillBase : Skill
{
    /// <summary>
    /// Cache for _ArcherRoot, filled lazily from the owner's ArcherBase component.
    /// </summary>
    protected ArcherBase _archerRoot;
    /// <summary>
    /// -1 means no priority is saved. Any other value is the agent's priority from before Enter,
    /// and it tells Leave to restore it.
    /// </summary>
    protected int _orgAvoidancePriority = -1;
    /// <summary>
    /// Priority given to the agent while the skill runs. Subclasses may change it before
    /// base.Enter, as ArrowShowerSkill does with 35.
    /// </summary>
    protected int _DefaultAvoidancePriority = 5;

    protected int _SkillCodeCount = 1;

    public ArcherSkillBase() { }

    public ArcherBase _ArcherRoot
    {
        get
        {
            // Stays null while there is no owner, and the lookup is retried on each access until
            // it finds a component.
            if (_archerRoot == null && _owner != null)
            {
                _archerRoot = _owner.GetComponent<ArcherBase>();
            }
            return _archerRoot;

        }
    }

    public override void Enter()
    {
        base.Enter();

        // Without an archer, controller or agent, nothing is saved, so Leave also leaves super
        // armor and priority alone.
        if (_ArcherRoot == null)
            return;

        if (_ArcherRoot._NavAgentController == null)
            return;

        if (_ArcherRoot._NavAgentController._Agent == null)
            return;

        // The sentinel check stops a second Enter from saving the already swapped priority over
        // the original.
        if (_orgAvoidancePriority == -1)
        {
            _ArcherRoot.SetSuperArmor(true);
            _orgAvoidancePriority = _ArcherRoot._NavAgentController._Agent.avoidancePriority;
            _ArcherRoot._NavAgentController._Agent.avoidancePriority = _DefaultAvoidancePriority;
        }
    }
    protected void ResetAttackCount()
    {
        _ArcherRoot.ResetAttackCount();
    }

    public override void Leave()
    {
        // Skill critical state is reset before base.Leave runs.
        GameUtil.ResetPlayerSkillCritical(_ownerRoot);
        base.Leave();

        // Runs only when Enter saved a priority, which required the agent to exist at that point.
        if (_orgAvoidancePriority != -1)
        {
            _ArcherRoot.SetSuperArmor(false);
            _ArcherRoot._NavAgentController._Agent.avoidancePriority = _orgAvoidancePriority;
            _orgAvoidancePriority = -1;
        }
    }
}

public class ArrowShowerSkill : ArcherSkillBase
{
    protected SimpleEffect _shootingEffect;
    protected EffectProjectile _attackProjectile;
    /// <summary>
    /// Holds the reach read by SetTableData from the skill's ProjectileDamage buffs.
    /// </summary>
    protected float _maxReach;			//최대 사거리 / BuffReach
    public ArrowShowerSkill() { _AnimationFileName = "skill01_001"; }

    protected override void CleanEffect()
    {
        if (_shootingEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_shootingEffect.GetHashCode());
            _shootingEffect = null;
        }
    }

    public override void SetTableData()
    {
        base.SetTableData();

        // If several ProjectileDamage buffs exist, the last one that is a ProjDamageEvent sets
        // _maxReach. If there are none, the value stays unchanged.
        foreach (BuffEvent bEvt in _BuffEvents)
        {
            if(bEvt._BuffEventType == BuffEventType.ProjectileDamage)
            {
                ProjDamageEvent evt = bEvt as ProjDamageEvent;

                if(evt != null)
                {
                    _maxReach = evt._BuffReach;
                }
            }
        }
    }

    public override void PrepareAssets()
    {
        // Each of effect levels 1 to 4 registers its own pair of assets, and levels 3 and 4 also
        // register 453838, the sound code ArrowShowerPlayState plays. Any other level adds only
        // the shared asset below.
        switch (_effectLevel)
        {
            case 1:
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(565209);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(565210);
                break;
            case 2:
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(565302);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(565303);
                break;
            case 3:
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(565402);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(565403);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(453838);
                break;
            case 4:
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(565420);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(565421);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(453838);
                break;
        }

        SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(453814);
    }

    public override void PreLoadEffects()
    {
        SimpleEffect tmpEff = null;
        // Each level-specific effect is created once and deleted right away; a null result is
        // skipped.
        tmpEff = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ArcherRoot.GetEffectPathKey("001a_lv" + _effectLevel), "AssetBundleCacheNoDelete");

        if (tmpEff != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(tmpEff.GetHashCode());
        }

        tmpEff = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("001b_lv" + _effectLevel), "AssetBundleCacheNoDelete");
        
        if (tmpEff != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(tmpEff.GetHashCode());
        }
    }

    public override void Enter()
    {
        GameUtil.CheckUserSKillCritical(_ownerRoot, _MyCode, 1);

        // Example: an unbeatable value of 1.2 with attack speed 1.5 gives 0.8 seconds of
        // invincibility, while attack speed 0.8 leaves 1.2. A value of zero or less grants none.
        float invincible = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_MyCode, "unbeatable");

        if (invincible > 0)
        {
            float atkSpeed = _ArcherRoot._AtkSpeed;

            if (atkSpeed > 1.0F)
            {
                invincible /= atkSpeed;
            }

            _ArcherRoot.SetInvincible(invincible);
        }

        // Must come before base.Enter, which writes _DefaultAvoidancePriority to the agent.
        _DefaultAvoidancePriority = 35;
        base.Enter();
    }

    public override void Leave()
    {
        base.Leave();
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        // Only the 001B spawn sets used. Every other event, 001A included, is also passed to
        // base.OnMessage.
        bool used = false;

        if (evt != null)
        {
            switch (evt._commonEventType)
            {
                case CommonEventType.AnimationEvent:
                    AnimationEvent animEvt = evt as AnimationEvent;

                    switch (animEvt._AniEventType)
                    {
                        case AnimationEventType.SpawnEffect:
                            switch (animEvt._KeyName.ToUpper())
                            {
                                // The shooting effect follows the archer's transform and plays at
                                // its attack speed; CleanEffect deletes it.
                                case "001A":
                                    _shootingEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ArcherRoot.GetEffectPathKey("001a_lv" + _effectLevel), "AssetBundleCacheNoDelete", _ArcherRoot.transform);
                                    _shootingEffect.SetOwner(_ArcherRoot);
                                    _shootingEffect.SetAnimationSpeed(_ArcherRoot._AtkSpeed);
                                    break;
                                case "001B":
                                    {
                                        Vector3? pos = null;
                                        // The spawn point is straight ahead by 1.75 percent of the
                                        // table attack reach. For example, reach 400 places the
                                        // projectile 7 units forward.
                                        pos = _ArcherRoot.transform.position + _ArcherRoot.transform.forward * 0.01F * ((float)SingletonGameObjectBase<DataTable>.Instance.GetData(_MyCode, OBTARIX.DataTableKeyName.VAL_ATTACK_REACH) * 1.75F);

                                        Proj.EffectProjectileInfo evtProjInfo = GameUtil.GetDefaultEffectProjectileInfo(_ownerRoot, _BuffEvents);
                                        // A damage multiplier of 1.0 and a 0.5 second delay are
                                        // set on the info handed to the projectile.
                                        SetDamageValue(evtProjInfo._Buffs, 1.0F);
                                        evtProjInfo._DelayTime = 0.5F;

                                        //StateMachine
                                        StateMachine<Constants.ObjectState, object> newStateMachine = new StateMachine<Constants.ObjectState, object>();

                                        //GlobalState
                                        ArrowShowerGlobalState globalState = new ArrowShowerGlobalState();
                                        // The global state needs the skill code to find its extra
                                        // buffs at that code plus 100.
                                        globalState.SetActionValue(_MyCode);
                                        newStateMachine.SetGlobalState(globalState);

                                        //Ready
                                        newStateMachine.AddState(Constants.ObjectState.CommonStart, new EffectProjectileReadyState());

                                        //Move
                                        if (_effectLevel >= 3)
                                            newStateMachine.AddState(Constants.ObjectState.CommonMove, new ArrowShowerPlayState());
                                        else
                                            newStateMachine.AddState(Constants.ObjectState.CommonMove, new EffectProjectilePlayState());

                                        //Finish
                                        newStateMachine.AddState(Constants.ObjectState.CommonEnd, new EffectProjectileFinishState());

                                        // The machine holds start, move and end states. From
                                        // effect level 3 up the move state is
                                        // ArrowShowerPlayState, otherwise it is the plain play
                                        // state, and the projectile uses the same level-specific
                                        // key as PreLoadEffects.
                                        _attackProjectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_ArcherRoot.GetEffectPathKey(GameUtil.MakeString("001b_lv", _effectLevel)), "AssetBundleCacheNoDelete", pos.Value, evtProjInfo, newStateMachine) as EffectProjectile;
                                        _attackProjectile.SetAnimationSpeed(_ArcherRoot._AtkSpeed);
                                    }
                                    used = true;
                                    break;
                            }
                            break;
                        case AnimationEventType.PlaySound:
                            break;
                    }
                    break;
                case CommonEventType.BuffEvent:
                    break;
                default:
                    break;
            }
        }

        if(!used)
            return base.OnMessage(senderObj, evt);

        return used;
    }

    public class ArrowShowerGlobalState : EffectProjectileGlobalState
    {
        private int _skillCode;

        public ArrowShowerGlobalState() { }

        public override void SetActionValue(params object[] args)
        {
            if (args[0] is int)
                _skillCode = (int)args[0];
        }

        /// <summary>
        /// Ends the projectile early when its shooter dies; without a shooter it keeps running.
        /// </summary>
        public override void Update()
        {
            base.Update();

            if(_owner._ShootingOwner != null)
            {
                if(_owner._ShootingOwner._IsDie)
                {
                    _owner.ChangeState(Constants.ObjectState.CommonEnd, true);
                }
            }
        }

        public override bool OnMessage(object sender, BaseEvent evt)
        {
            switch (evt._commonEventType)
            {
                case CommonEventType.AnimationEvent:
                    {
                        AnimationEvent animEvt = evt as AnimationEvent;

                        switch (animEvt._AniEventType)
                        {
                            case AnimationEventType.SpawnEffect:
                                // Key index 1 applies the shooter's buffs stored under the skill
                                // code plus 100, marked as skill-sourced and aimed from the
                                // projectile's position and forward direction. Any other index
                                // applies the projectile's own buffs.
                                if (animEvt._KeyIndex == 1)
                                {
                                    List<BuffEvent> evts = GameUtil.GetBuffs(_skillCode + 100, _owner._ShootingOwner);

                                    for (int i = 0, cnt = evts.Count; i < cnt; ++i)
                                    {
                                        evts[i]._SourceType = BuffSourceType.Skill;
                                    }

                                    SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(evts, _owner.transform.position, _owner.transform.forward);
                                }
                                else
                                {
                                    List<BuffEvent> buffList = GameUtil.CloneBuffList(_owner._Buffs);
                                    SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffList);
                                }
                                break;
                        }
                    }
                    break;
                case CommonEventType.BuffEvent:
                    BuffEvent buffEvent = evt as BuffEvent;

                    // An incoming buff applies only if the projectile detects that buff code.
                    if (_owner.IsDetectBuff(buffEvent._BuffCode))
                        _owner.TakeBuff(buffEvent);
                    break;
            }

            // Always returns false, whatever was handled.
            return false;
        }
    }

    public class ArrowShowerPlayState : EffectProjectilePlayState
    {
        public ArrowShowerPlayState() { }
        public ArrowShowerPlayState(Projectile owner) : base(owner) { }

        public override void Enter()
        {
            base.Enter();
            // Plays the same sound code that PrepareAssets registers for levels 3 and 4.
            SingletonGameObjectBase<SoundManager>.Instance.Play(453838);
        }
    }
}
