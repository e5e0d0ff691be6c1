/*
 * Shared base for Hammerlin skills, plus the LightningSmite skill built on it. The base caches the
 * owner's HammerlinBase and applies super armor with a changed nav avoidance priority on Enter. It
 * restores that priority on Leave. LightningSmite grants invincibility scaled by attack speed,
 * then spawns an effect projectile driven by a three-state machine. That projectile goes straight
 * from ready to play, sends the skill's main buffs and its sub buffs (skill code + 100) on
 * animation keys 1 and 2, and finishes when the effect animation stops. The skill's own
 * end-animation event detaches the projectile from the owner; leaving before that event ends the
 * projectile early.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;

public class HammerlinSkillBase : Skill
{
    protected HammerlinBase _hammerlinRoot;
    
    /// <summary>
    /// -1 marks super armor as not applied; any other value is the agent's avoidance priority saved
    /// before applying it.
    /// </summary>
    protected int   _orgAvoidancePriority = -1;
    
    /// <summary>
    /// Avoidance priority used while super armor is on; subclasses may set it before base.Enter
    /// runs.
    /// </summary>
    protected int	_DefaultAvoidancePriority	= 5;
    /// <summary>
    /// Passed to the critical check as the number of skill codes this skill uses.
    /// </summary>
    protected int	_SkillCodeCount				= 1;
    
    public override void Init(GameObject owner, int skillCode)
    {
        base.Init(owner, skillCode);

        _hammerlinRoot = _owner.GetComponent<HammerlinBase>();
    }
    
    /// <summary>
    /// The sentinel check keeps a second call from overwriting the saved priority with the boosted
    /// one.
    /// </summary>
    protected void OnSuperArmor()
    {
        if (_orgAvoidancePriority == -1)
        {
			_ownerRoot.SetSuperArmor(true);
            _orgAvoidancePriority = _ownerRoot._NavAgentController._Agent.avoidancePriority;
            _ownerRoot._NavAgentController._Agent.avoidancePriority = _DefaultAvoidancePriority; 
        }
    }
    
    protected void OffSuperArmor()
    {
        if (_orgAvoidancePriority != -1)
        {
			_ownerRoot.SetSuperArmor(false);
            _ownerRoot._NavAgentController._Agent.avoidancePriority = _orgAvoidancePriority;
            _orgAvoidancePriority = -1;
        }
    }

    public override void Enter()
    {
        base.Enter();

        OnSuperArmor();
        ResetAttackCount();
    }

    protected void ResetAttackCount()
    {
        _ownerRoot.ResetAttackCount();
    }

    /// <summary>
    /// The critical state is reset before base.Leave, and super armor is removed after it.
    /// </summary>
    public override void Leave()
    {
	    GameUtil.ResetPlayerSkillCritical(_ownerRoot);
        base.Leave();
        
        OffSuperArmor();
    }

    public bool CheckAutoSkill()
    {
        // && binds tighter than ||, so this reads as hero in auto mode, or AI hero, or AI puppet;
        // any of these still needs _autoUseSkill.
        if (_ownerRoot.IsHero() && SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto ||
            _ownerRoot.IsAIHero() ||
            _ownerRoot.IsAIPuppet())
        {
            if (SingletonBase<GameInfo>.Instance._autoUseSkill)
            {
                return true;
            }
        }
        return false;
    }
}

public class LightningSmite : HammerlinSkillBase
{
    protected Projectile	_projectile;
    protected bool			_isAttack;

    public LightningSmite()
    {
        _AnimationFileName = "skill01_001";
        _SkillCodeCount = 2;
    }

    public override void SetTableData()
    {
        base.SetTableData();
    }

    /// <summary>
    /// Loads the single effect for the current level, keyed the same as GetEffectPathKey("skill1" +
    /// level).
    /// </summary>
    public override void PrepareAssets()
    {
        switch (_effectLevel)
        {
        case 1:
            SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(550089);
            break;
        case 2:
            SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(550071);
            break;
        case 3:
            SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(550055);
            break;
        case 4:
            SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(550018);
            break;
        }
    }

    /// <summary>
    /// Creates the level's effect once with the same cache mode Enter uses, then deletes that
    /// instance right away.
    /// </summary>
    public override void PreLoadEffects()
    {
        SimpleEffect effect = null;
        effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
            _ownerRoot.GetEffectPathKey("skill1" + _effectLevel),
            "AssetBundleCacheNoDelete", _ownerRoot.transform);

		if (effect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode());
		}
    }

    public override void Enter()
    {
	    GameUtil.CheckUserSKillCritical(_ownerRoot, _MyCode, _SkillCodeCount);

	    // Invincibility is shortened only for attack speeds above 1: 0.6 s at speed 1.5 becomes
	    // 0.4 s, while speed 0.8 keeps 0.6 s.
	    float inviTime = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_MyCode, "unbeatable");
	    if (inviTime > 0)
	    {
		    if (_hammerlinRoot._AtkSpeed > 1)
		    {
			    inviTime = (float)(inviTime / _hammerlinRoot._AtkSpeed);
		    }
		    _hammerlinRoot.SetInvincible(inviTime);
	    }
	    
        // Set before base.Enter because base.Enter calls OnSuperArmor, which reads this priority.
        _DefaultAvoidancePriority = 35;
        base.Enter();

        _isAttack = false;

        Proj.EffectProjectileInfo projectileInfo = GameUtil.GetDefaultEffectProjectileInfo(_ownerRoot, _BuffEvents);
        SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
            _ownerRoot.GetEffectPathKey("skill1" + _effectLevel),
            "AssetBundleCacheNoDelete", _ownerRoot.transform);
        effect.SetAnimationSpeed(_ownerRoot._AtkSpeed);
        // The effect is stopped here so it starts only when SmitePlayState.Enter calls Play.
        effect.Stop();
		SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect(effect.GetHashCode());
        projectileInfo._Effect = effect;
        
        projectileInfo._MoveDirection = _owner.transform.forward;
        
        // Sub buffs come from the skill code plus 100 and are sent on animation key 2.
        List<BuffEvent> subProjBuffs = GameUtil.GetBuffs(_MyCode + 100, _ownerRoot);
        _ownerRoot.SetSendBuffEvents(subProjBuffs);

        SetDamageValue(projectileInfo._Buffs);
        SetDamageValue(subProjBuffs);

        StateMachine<Constants.ObjectState, object> projectileState = new StateMachine<Constants.ObjectState, object>();

        projectileState.AddState(Constants.ObjectState.CommonStart, new SmiteReadyState());
        projectileState.AddState(Constants.ObjectState.CommonMove, new SmitePlayState(subProjBuffs));
        projectileState.AddState(Constants.ObjectState.CommonEnd, new SmiteFinishState());

        _projectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(0, null, _owner.transform.position
                                , projectileInfo, projectileState, _owner.transform, true);
    }

    public override void Leave()
    {
        // If the skill's end-animation event never came, the projectile is ended along with the
        // skill.
        if (_projectile != null && _isAttack == false)
        {
            _projectile.SetFinished(true);
        }
        _isAttack = false;
        _projectile = null;

        base.Leave();
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool handled = false;
        if (evt != null)
        {
            switch (evt._commonEventType)
            {
                case CommonEventType.AnimationEvent:
                    AnimationEvent aniEvt = evt as AnimationEvent;
                    switch (aniEvt._AniEventType)
                    {
                        case AnimationEventType.EndAni:
                            _isAttack = true;
                            if (_projectile != null)
                            {
                                // Moving the projectile under ObjectManager detaches it from the
                                // owner, so it stays in place and survives Leave.
                                _projectile.transform.parent = SingletonGameObjectBase<ObjectManager>.Instance.transform;
                            }
                            handled = true;
                            break;
                    }
                    break;
            }
        }

        if (handled)
            return true;

        return base.OnMessage(senderObj, evt);
    }

    protected class SmiteReadyState : EffectProjectileReadyState
    {
        public SmiteReadyState() : base()
        {
        }

        public SmiteReadyState(Projectile owner) : base(owner)
        {
        }

        public override void Enter()
        {
            base.Enter();
            // There is no ready phase; the projectile moves straight to the play state.
            _effectProjectile.ChangeState(Constants.ObjectState.CommonMove);
        }
    }

    protected class SmitePlayState : EffectProjectilePlayState
    {
        protected List<BuffEvent> _subBuffEvents;

        public SmitePlayState(List<BuffEvent> subBuffEvents) : base()
        {
            _subBuffEvents = subBuffEvents;
        }

        /// <summary>
        /// This constructor leaves _subBuffEvents null, so animation key 2 sends nothing.
        /// </summary>
        public SmitePlayState(Projectile owner) : base(owner)
        {
        }

        public override void Enter()
        {
            _effectProjectile._Effect.Play();
        }

        /// <summary>
        /// Ends the projectile once the effect is gone or its animation has stopped.
        /// </summary>
        public override void Update()
        {
            if (_effectProjectile._Effect == null || _effectProjectile._Effect._IsAnimationPlaying == false)
            {
                _effectProjectile.ChangeState(Constants.ObjectState.CommonEnd);
            }
        }

        public override bool OnMessage(object sender, BaseEvent evt)
        {
            bool handled = false;
            switch(evt._commonEventType)
            {
                case CommonEventType.AnimationEvent:
                    AnimationEvent aniEvt = evt as AnimationEvent;
                    switch (aniEvt._AniEventType)
                    {
                        case AnimationEventType.EndAni:
                            List<BuffEvent> sendBuffEvt = null;
                            // Key 1 sends a copy of the projectile's own buffs and key 2 the sub
                            // buffs; both count as handled even when nothing is sent.
                            switch (aniEvt._KeyIndex)
                            {
                                case 1:
                                    sendBuffEvt = GameUtil.CloneBuffList(_owner._Buffs);
                                    handled = true;
                                    break;
                                case 2:
                                    if (_subBuffEvents != null)
                                    {
                                        sendBuffEvt = GameUtil.CloneBuffList(_subBuffEvents);
                                    }
                                    handled = true;
                                    break;
                            }

                            if (sendBuffEvt != null)
                            {
                                _owner.SetSendBuffEvents(sendBuffEvt);
                                // Buffs are centred slightly ahead of the projectile: 2.0 × 0.01
                                // puts the point 0.02 units along its move direction.
                                SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(sendBuffEvt, _owner.transform.position + _owner._MoveDirection * 2.0f * 0.01f);
                            }
                            break;
                    }
                    break;
            }

            if (handled)
                return true;
            return base.OnMessage(sender, evt);
        }
    }

    protected class SmiteFinishState : EffectProjectileFinishState
    {
        public SmiteFinishState() : base()
        {
        }

        public SmiteFinishState(Projectile owner) : base(owner)
        {
        }
    }
}
