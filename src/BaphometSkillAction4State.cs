/*
 * Runs a monster's leap attack in three timed phases. StartSkillAnimation saves and disables the
 * nav agent's obstacle avoidance and radius, hides the shadow, turns off detection and plays the
 * take-off animation. Update then counts down Jumping, Air and Landing in turn, locking onto the
 * target, showing a warning ring and teleporting the owner there to land. The saved settings are
 * restored on landing and again in Leave while _restorePending is set. Animation events send buffs
 * and spawn effects, and in fury a landing event launches four shock-wave projectiles whose play
 * state applies buffs at each crack particle.
 */
using UnityEngine;
using System.Collections.Generic;
using Proj;
using EvrovioHelperForEnumType;

public class BaphometSkillAction4State : BaphometSkillStateBase
{
    /// <summary>
    /// Phases run in the order Jumping, Air, Landing; Leave resets the phase to Jumping.
    /// </summary>
    public enum SkillState
    {
        Jumping,
        Air,
        Landing
    }

    protected SkillState _state;

    /// <summary>
    /// Total seconds spent airborne; copied into _curAirTime at take-off.
    /// </summary>
    protected float _airTime = 3.0f;
    
    /// <summary>
    /// Nav agent settings captured in StartSkillAnimation so that landing or Leave can put them
    /// back.
    /// </summary>
    protected UnityEngine.ObstacleAvoidanceType _oriType;
    protected float _oriRadius;
    /// <summary>
    /// Set at take-off and cleared only in Leave, so every Leave after a take-off reapplies the
    /// saved nav settings, shadow and detection.
    /// </summary>
    private bool _restorePending;

    /// <summary>
    /// Landing spot. It starts as the owner's own position and is overwritten with the target's
    /// position whenever a target exists.
    /// </summary>
    protected Vector3 _targetPos = Vector3.zero;
    protected float _startAniTime;
    /// <summary>
    /// Per-phase countdowns in seconds, each reduced by Time.deltaTime in its phase's update.
    /// </summary>
    protected float _curAirTime;
    protected float _landingAniTime;

    protected SimpleEffect _warningEffect;
    protected SimpleEffect _jumpEffect;

    /// <summary>
    /// Extra buffs loaded once in the constructor by a fixed id and resent as clones on attack
    /// event 1.
    /// </summary>
    protected List<BuffEvent> _subEvents;

    public BaphometSkillAction4State(MonsterRootBase owner) : base(owner)
    {
        _aniNum = 4;
        _subEvents = GameUtil.GetBuffs(420209306, owner);
    }

    public override void Enter()
    {
        base.Enter();
    }

    public override void StartSkillAnimation()
    {
        // Avoidance is switched off and the radius set to 0, so the agent neither pushes nor is
        // pushed while the owner is airborne.
        _oriType = _owner._NavAgentController.obstacleAvoidanceType;
        _owner._NavAgentController.obstacleAvoidanceType = UnityEngine.ObstacleAvoidanceType.NoObstacleAvoidance;

        _oriRadius = _owner._NavAgentController.radius;
        _owner._NavAgentController.radius = 0f;

        _owner._MoveController.Stop();
        // The take-off clip is the skill animation name plus "_01"; the landing clip in UpdateAir
        // uses "_03".
        _owner._AnimationController.Play(GetSkillAnimationName() + "_01", _owner._AtkSpeed, WrapMode.Once, false);
        _jumpEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("skill_04_jump"), "AssetBundleCacheAutoDelete", _owner.transform);
        _jumpEffect.SetAnimationSpeed(_owner._AtkSpeed);

        // Defaults the landing spot to where the owner stands, so with no target it lands back in
        // place.
        _targetPos = _owner.transform.position;
        // Take-off lasts at most 1.333 seconds, or less if the animation stops first.
        _startAniTime = 1.333f;
        _curAirTime = _airTime;
        _landingAniTime = 0f;

        // Detection and shadow stay off for the whole leap and come back at landing or in Leave.
        _owner._IsDetect = false;

        _owner._Shadow.SetActive(false);
        _restorePending = true;

        _state = SkillState.Jumping;
    }

    public override void Update()
    {
        // Both delay helpers belong to the base class; while the start delay is active, no phase
        // advances.
        UpdateTargetDelay();

        if(_checkStartDelay == true)
        {
            UpdateDelay();
            return;
        }

        // state에 따른 무엇을 하나요?
        switch(_state)
        {
            case SkillState.Jumping:
                UpdateJumping();
                break;

            case SkillState.Air:
                UpdateAir();
                break;

            case SkillState.Landing:
                UpdateLanding();
                break;
        }
    }

    protected void UpdateJumping()
    {
        _startAniTime -= Time.deltaTime;

        // Take-off ends on whichever comes first, the timer or the animation. The target's
        // position is sampled here and again just before landing.
        if(_startAniTime <= 0.0f || _owner._AnimationController._IsPlaying == false)
        {
            if(_owner._TargetObject != null)
            {
                _targetPos = _owner._TargetObject.transform.position;
            }

            if(_jumpEffect != null)
            {
                SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_jumpEffect.GetHashCode(), 0f);
                _jumpEffect = null;
            }

            _state = SkillState.Air;
        }
    }

    /// <summary>
    /// With _airTime at 3.0, the warning appears 1.7 seconds into the phase (at 1.3 left) and the
    /// landing follows 1.3 seconds later.
    /// </summary>
    protected void UpdateAir()
    {
        _curAirTime -= Time.deltaTime;

        // 지상가까운 곳이됨.떨어지기 직전.타게팅.
        if(_curAirTime <= 1.3f && _warningEffect == null)
        {
            // The ring is created only while _warningEffect is null, so this re-target runs once
            // per leap and later frames keep the last spot.
            if(_owner._TargetObject != null)
            {
                _targetPos = _owner._TargetObject.transform.position;
            }

            // The 0.001 offset lifts the ring just above the ground at the landing spot.
            _warningEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("skill_04_ring"), "AssetBundleCacheAutoDelete", _targetPos + new Vector3(0.0f, 0.001f, 0.0f));
            _warningEffect.SetAnimationSpeed(_owner._AtkSpeed);
        }

        if(_curAirTime <= 0.0f)
        {
            // The owner is teleported to the locked spot; there is no interpolated fall.
            _owner.transform.position = _targetPos;
            // Play's return value becomes the landing countdown, so Landing lasts about the clip's
            // length at this speed unless the animation stops sooner.
            _landingAniTime = _owner._AnimationController.Play(GetSkillAnimationName() + "_03", _owner._AtkSpeed, WrapMode.Once, false);

            if(_warningEffect != null)
            {
                SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_warningEffect.GetHashCode(), 0f);
                _warningEffect = null;
            }

            // The saved avoidance settings are restored here. Leaving the state before landing
            // restores them in Leave instead.
            _owner._NavAgentController.obstacleAvoidanceType = _oriType;
            _owner._NavAgentController.radius = _oriRadius;

            _state = SkillState.Landing;

            _owner._Shadow.SetActive(true);
        }
    }

    protected void UpdateLanding()
    {
        _landingAniTime -= Time.deltaTime;

        // When landing finishes, the owner moves on to choosing its next action and becomes
        // detectable again.
        if(_landingAniTime <= 0.0f || _owner._AnimationController._IsPlaying == false)
        {
            _owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
            _owner._IsDetect = true;
        }
    }

    public override void Leave()
    {
        base.Leave();

        // Removes a ring left over when the state is exited mid-air.
        if(_warningEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_warningEffect.GetHashCode(), 0f);
            _warningEffect = null;
        }

        // Covers leaving before landing by putting back the nav settings, shadow and detection.
        if(_restorePending == true)
        {
            _restorePending = false;
            _owner._NavAgentController.obstacleAvoidanceType = _oriType;
            _owner._NavAgentController.radius = _oriRadius;
            _owner._Shadow.SetActive(true);
            _owner._IsDetect = true;
        }

        // Resetting the phase lets the next use start from take-off.
        _state = SkillState.Jumping;
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isMessageProcessed = false;

        switch(evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent aniEvent = evt as AnimationEvent;
                    switch(aniEvent._AniEventType)
                    {
                        case AnimationEventType.Attack:
                            switch(aniEvent._KeyIndex)
                            {
                                // Event 1 sends fresh clones of the extra buffs loaded in the
                                // constructor.
                                case 1:
                                    {
                                        List<BuffEvent> subBuffEvents = GameUtil.CloneBuffList(_subEvents);
                                        _owner.SetSendBuffEvents(subBuffEvents);
                                        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(subBuffEvents);
                                        isMessageProcessed = true;
                                    }
                                    break;
                                // Event 10 sends a clone of the last knockback-type buff found, at
                                // its original size, unlike the shrunk clone in the shock-wave
                                // skill.
                                case 10:
                                    {
                                        BuffEvent selfBuff = null;
                                        int sendCount = 0;
                                        while(sendCount < _BuffEvents.Count)
                                        {
                                            switch((BuffCodes)_BuffEvents[sendCount]._BuffCode)
                                            {
                                                case BuffCodes.KnockBack:
                                                case BuffCodes.KnockBackWeaken:
                                                    {
                                                        selfBuff = _BuffEvents[sendCount].Clone();
                                                    }
                                                    break;
                                            }
                                            sendCount++;
                                        }

                                        _owner.SetSendBuffEvent(selfBuff);
                                        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuff(selfBuff);
                                        isMessageProcessed = true;
                                    }
                                    break;
                            }
                            break;

                        case AnimationEventType.SpawnEffect:
                            switch(aniEvent._KeyName)
                            {
                                case "skill_04":
                                    {
                                        // The falling effect is placed at a world position just
                                        // above the ground rather than parented, so it stays put.
                                        SimpleEffect fallingEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("skill_04"), "AssetBundleCacheAutoDelete", _owner.transform.position + new Vector3(0.0f, 0.001f, 0.0f));
                                        fallingEffect.SetAnimationSpeed(_owner._AtkSpeed);
                                        isMessageProcessed = true;
                                    }
                                    break;
                                case "004_01":
                                    {
                                        SimpleEffect shockEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(aniEvent._KeyName), "AssetBundleCacheAutoDelete", _owner.transform);
                                        shockEffect.SetAnimationSpeed(_owner._AtkSpeed);
                                        // Created under the owner, then moved under the
                                        // EffectManager, so it stays where it spawned when the
                                        // owner moves.
                                        shockEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
                                        isMessageProcessed = true;
                                    }
                                    break;

                                case "004_wave":
                                    {
                                        // Waves appear only in fury; outside it the event is still
                                        // consumed and nothing spawns.
                                        if(_owner._bFuryState == true)
                                        {
                                            // Four directions 90 degrees apart (forward, right,
                                            // back, left), each getting its own projectile.
                                            Vector3[] directions = new[] { _owner.transform.forward, _owner.transform.right, -_owner.transform.forward, -_owner.transform.right };

                                            for(int i = 0; i < directions.Length; i++)
                                            {
                                                EffectProjectileInfo effectInfo = GameUtil.GetDefaultEffectProjectileInfo(_owner, this._BuffEvents);
                                                SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(aniEvent._KeyName), "AssetBundleNoCache", _owner.transform);
                                                effect.SetAnimationSpeed(_owner._AtkSpeed);
                                                effect.Stop();
                                                // The effect is stopped and removed from the
                                                // EffectManager so that the projectile's play state
                                                // starts and ends it.
                                                SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect(effect.GetHashCode());
                                                effectInfo._Effect = effect;
                                                StateMachine<Constants.ObjectState, object> shockWaveStateMachine = new StateMachine<Constants.ObjectState, object>();
                                                {
                                                    shockWaveStateMachine.AddState(Constants.ObjectState.CommonStart, new ShockWaveReadyState());
                                                    shockWaveStateMachine.AddState(Constants.ObjectState.CommonMove, new ShockWavePlayState());
                                                    shockWaveStateMachine.AddState(Constants.ObjectState.CommonEnd, new ShockWaveFinishState());
                                                }
                                                Projectile skillRange = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(0, null, _owner.transform.position, effectInfo, shockWaveStateMachine, _owner.transform);

                                                skillRange.transform.forward = directions[i];
                                                // Each wave is turned to its direction and detached
                                                // from the owner at once, so it keeps its position
                                                // when the owner moves.
                                                skillRange.transform.parent = SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform;
                                            }
                                        }

                                        isMessageProcessed = true;
                                    }
                                    break;
                            }
                            break;
                    }
                }
                break;
        }

        if(isMessageProcessed == true)
        {
            return true;
        }

        return base.OnMessage(senderObj, evt);
    }

    protected class ShockWaveReadyState : EffectProjectileReadyState
    {
        public ShockWaveReadyState() : base() { }
        public ShockWaveReadyState(Projectile owner) : base(owner) { }

        public override void Enter()
        {
            base.Enter();

            _effectProjectile.ChangeState(Constants.ObjectState.CommonMove, true);
        }
    }

    protected class ShockWavePlayState : EffectProjectilePlayState
    {
        public ShockWavePlayState() : base() { }
        public ShockWavePlayState(Projectile owner) : base(owner) { }

        /// <summary>
        /// Unlike the other shock-wave play state, speed is not reapplied here; the effect keeps
        /// the speed set at creation.
        /// </summary>
        public override void Enter()
        {
            _effectProjectile._Effect.Play();
        }

        public override void Update()
        {
            // Ends the projectile once the effect is missing or stopped, or once its particles
            // have died out.
            if(_effectProjectile._Effect == null || _effectProjectile._Effect._IsAnimationPlaying == false
                || (_effectProjectile._Effect._ParticleController != null && _effectProjectile._Effect._ParticleController.IsAlive == false))
            {
                _effectProjectile.ChangeState(Constants.ObjectState.CommonEnd, true);
            }
        }

        public override bool OnMessage(object sender, BaseEvent evt)
        {
            bool isMessageProcessed = false;

            switch(evt._commonEventType)
            {
                case CommonEventType.AnimationEvent:
                    AnimationEvent aniEvent = evt as AnimationEvent;
                    switch(aniEvent._AniEventType)
                    {
                        case AnimationEventType.Attack:
                            switch(aniEvent._KeyIndex)
                            {
                                // Events 41 to 44 come one per wave arm. Subtracting 40 gives 1 to
                                // 4, so event 43 looks up "particle03" and then its
                                // "Particle-crack01" child.
                                case 41:
                                case 42:
                                case 43:
                                case 44:
                                    {
                                        int keyIndex = (aniEvent._KeyIndex - 40);

                                        SimpleEffect effect = sender as SimpleEffect;
                                        Transform particle = GameUtil.FindTransformByName(effect.transform, "particle" + keyIndex.ToString("00"));
                                        Transform particleTop = GameUtil.FindTransformByName(particle, "Particle-crack01");

                                        // Fresh clones per hit keep the owner's stored buffs
                                        // unchanged.
                                        List<BuffEvent> sendBuffEvents = GameUtil.CloneBuffList(_owner._Buffs);

                                        _owner.SetSendBuffEvents(sendBuffEvents);

                                        foreach(BuffEvent iter in sendBuffEvents)
                                        {
                                            // Only the radius is set here, to a quarter of the
                                            // crack particle's start size; area type and angle
                                            // stay as cloned.
                                            iter._BuffScope = particleTop.particleSystem.startSize * 0.25f;
                                        }
                                        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(sendBuffEvents, particleTop.position, _owner.transform.forward);
                                        // Each hit also plays a fixed sound cue through the
                                        // SoundManager.
                                        SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(450007, 1f, false, OBTARIX.Audio.MagnifyType.None);
                                        isMessageProcessed = true;
                                    }
                                    break;
                            }
                            break;
                    }
                    break;
            }

            if(isMessageProcessed == true)
            {
                return true;
            }

            return base.OnMessage(sender, evt);
        }
    }

    /// <summary>
    /// Fills the CommonEnd slot with the base finish behaviour.
    /// </summary>
    protected class ShockWaveFinishState : EffectProjectileFinishState
    {
        public ShockWaveFinishState() : base() { }
        public ShockWaveFinishState(Projectile owner) : base(owner) { }
    }
}
