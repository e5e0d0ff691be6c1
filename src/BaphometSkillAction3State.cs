/*
 * Drives a monster's shock-wave skill. Starting the skill animation spawns a shock-wave
 * projectile, whose effect is taken over from the EffectManager and run by a three-state machine.
 * Animation events from the owner turn it once toward its target, spawn a second wave and send a
 * short-range knockback. The projectile's play state listens to events from its own effect and
 * applies buffs at each crack particle's position, sized from that particle. _projectile holds the
 * latest wave, which Leave detaches and ends.
 */
using UnityEngine;
using System.Collections.Generic;
using Proj;
using EvrovioHelperForEnumType;
using Constants;
using ClientCommon;

public class BaphometSkillAction3State : BaphometSkillStateBase
{
    /// <summary>
    /// Number of waves in the current animation variant: 1 normally and 2 in fury.
    /// GetSkillAnimationName sets it, and StartSkillAnimation reads it when building the effect
    /// key.
    /// </summary>
    protected int _attackCount = 1;
    /// <summary>
    /// Guards the one-time turn toward the target on the "second" event; Leave resets it.
    /// </summary>
    protected bool _isTrace = false;
    /// <summary>
    /// The most recently spawned shock-wave projectile, or null; a later spawn replaces the
    /// reference.
    /// </summary>
    protected Projectile _projectile;

    public BaphometSkillAction3State(MonsterRootBase owner) : base(owner)
    {
        _aniNum = 3;
    }

    /// <summary>
    /// Returns either the fury variant (base name plus "_002") or the normal name, and as a side
    /// effect stores the matching wave count in _attackCount.
    /// </summary>
    public override string GetSkillAnimationName()
    {
        if(_owner._bFuryState == true)
        {
            _attackCount = 2;
            return GameUtil.MakeString(_owner.GetSkillAnimationName(_aniNum), "_002");
        }

        _attackCount = 1;
        return _owner.GetSkillAnimationName(_aniNum);
    }

    public override void Enter()
    {
        base.Enter();
    }

    public override void StartSkillAnimation()
    {
        base.StartSkillAnimation();

        // The key joins "003_" with the wave count, so the fury variant requests a different
        // effect than the normal one.
        string keyName = GameUtil.MakeString("003_", _attackCount);
        EffectProjectileInfo effectInfo = GameUtil.GetDefaultEffectProjectileInfo(_owner, this._BuffEvents);
        SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(keyName), "AssetBundleNoCache", _owner.transform);
        effect.SetAnimationSpeed(_owner._AtkSpeed);
        // The effect is created, cached, stopped and then removed from the EffectManager's
        // tracking, so the projectile below owns its lifetime and starts it from its play state.
        SingletonGameObjectBase<AsyncCreateManager>.Instance.CachingOrSetTrasnformInfo(_owner.GetEffectPathKey(keyName), effect.gameObject);
        effect.Stop();
        SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect(effect.GetHashCode());
        effectInfo._Effect = effect;
        // The ready state moves straight to Move, Move plays the effect until it ends, and End is
        // the stock finish state.
        StateMachine<ObjectState, object> shockWaveStateMachine = new StateMachine<ObjectState, object>();
        {
            shockWaveStateMachine.AddState(ObjectState.CommonStart, new ShockWaveReadyState());
            shockWaveStateMachine.AddState(ObjectState.CommonMove, new ShockWavePlayState());
            shockWaveStateMachine.AddState(ObjectState.CommonEnd, new ShockWaveFinishState());
        }
        // The projectile starts parented to the owner, so it follows the monster until EndAni or
        // Leave reparents it.
        _projectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(0, null, _owner.transform.position, effectInfo, shockWaveStateMachine, _owner.transform);
    }

    public override void Update()
    {
        base.Update();
    }

    public override void Leave()
    {
        base.Leave();

        // Resets per-use state so the next entry starts with one wave and allows the turn again.
        _attackCount = 1;
        _isTrace = false;

        // Reparents a live projectile to the ObjectManager before ending it, so its finish state
        // runs detached from the owner; the reference is then dropped.
        if(_projectile != null)
        {
            _projectile.transform.parent = SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform;
            _projectile.ChangeState(ObjectState.CommonEnd, true);
            _projectile = null;
        }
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
                        case AnimationEventType.EndAni:
                            {
                                // At the end of the animation the wave is detached from the owner
                                // and left in the world to finish on its own.
                                if(_projectile != null)
                                {
                                    _projectile.transform.parent = SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform;
                                }
                            }
                            break;
                        case AnimationEventType.Other:
                            switch(aniEvent._KeyName.ToLower())
                            {
                                // The "divide" key is matched but does nothing; the flag stays
                                // false, so the event still reaches base.OnMessage.
                                case "divide":
                                    break;
                                case "second":
                                    {
                                        // The turn happens at most once per use, even if the event
                                        // fires again.
                                        if(_isTrace == false)
                                        {
                                            _isTrace = true;

                                            if(_owner._TargetObject != null)
                                            {
                                                Vector3 delta = _owner._TargetObject.transform.position - _owner.transform.position;
                                                // Zeroing y and normalizing keeps the turn a pure
                                                // yaw on the ground plane.
                                                delta.y = 0f;
                                                delta.Normalize();

                                                float rotateAngle = GameUtil.ContAngle(_owner.transform.forward, delta);
                                                // Angles from 180 up to 360 are folded into a
                                                // negative yaw, so 270 becomes -(360 - 270) = -90
                                                // and the owner turns the shorter way; smaller
                                                // angles are used as they are.
                                                if(rotateAngle >= 180.0f && rotateAngle < 360.0f)
                                                {
                                                    rotateAngle = -(360f - rotateAngle);
                                                }

                                                _owner.transform.Rotate(0, rotateAngle, 0f);
                                            }
                                        }

                                        // The second wave is spawned only while the owner is still
                                        // in this skill state, so an event arriving after a state
                                        // change adds nothing. It uses the fixed "003_3" effect
                                        // and replaces _projectile.
                                        if(_owner._StateMachine._CurrentKey == ObjectState.ActorSkillAction3)
                                        {
                                            EffectProjectileInfo effectInfo = GameUtil.GetDefaultEffectProjectileInfo(_owner, this._BuffEvents);
                                            SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("003_3"), "AssetBundleNoCache", _owner.transform);
                                            effect.SetAnimationSpeed(_owner._AtkSpeed);
                                            SingletonGameObjectBase<AsyncCreateManager>.Instance.CachingOrSetTrasnformInfo(_owner.GetEffectPathKey("003_3"), effect.gameObject);
                                            effect.Stop();
                                            SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect(effect.GetHashCode());
                                            effectInfo._Effect = effect;
                                            StateMachine<ObjectState, object> shockWaveStateMachine = new StateMachine<ObjectState, object>();
                                            {
                                                shockWaveStateMachine.AddState(ObjectState.CommonStart, new ShockWaveReadyState());
                                                shockWaveStateMachine.AddState(ObjectState.CommonMove, new ShockWavePlayState());
                                                shockWaveStateMachine.AddState(ObjectState.CommonEnd, new ShockWaveFinishState());
                                            }
                                            _projectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(0, null, _owner.transform.position, effectInfo, shockWaveStateMachine, _owner.transform);
                                        }
                                    }
                                    break;
                            }
                            break;
                        case AnimationEventType.Attack:
                            {
                                int keyIndex = aniEvent._KeyIndex;
                                switch(keyIndex)
                                {
                                    case 1:
                                        {
                                            BuffEvent selfBuff = null;
                                            int sendCount = 0;
                                            // Scans every buff; if more than one is a knockback
                                            // type, the last one found is the one sent.
                                            while(sendCount < _BuffEvents.Count)
                                            {
                                                switch((BuffCodes)_BuffEvents[sendCount]._BuffCode)
                                                {
                                                    case BuffCodes.KnockBack:
                                                    case BuffCodes.KnockBackWeaken:
                                                        {
                                                            selfBuff = _BuffEvents[sendCount].Clone();
                                                            // The clone is shrunk to a 0.06 circle, a
                                                            // close-range push around the owner; the original in
                                                            // _BuffEvents is left unchanged.
                                                            selfBuff._BuffScope = 0.06f;
                                                            selfBuff._BuffAreaType = BuffAreaType.Circle;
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
                            }
                            break;
                    }
                }
                break;
        }

        if(isMessageProcessed == true)
        {
            return isMessageProcessed;
        }

        return base.OnMessage(senderObj, evt);
    }

    /// <summary>
    /// Ready state that switches straight to the play state once the base Enter has run.
    /// </summary>
    protected class ShockWaveReadyState : EffectProjectileReadyState
    {
        public ShockWaveReadyState() : base() { }
        public ShockWaveReadyState(Projectile owner) : base(owner) { }

        public override void Enter()
        {
            base.Enter();

            _effectProjectile.ChangeState(ObjectState.CommonMove, true);
        }
    }

    protected class ShockWavePlayState : EffectProjectilePlayState
    {
        public ShockWavePlayState() : base() { }
        public ShockWavePlayState(Projectile owner) : base(owner) { }

        /// <summary>
        /// Plays the effect, first matching its speed to the shooter's attack speed when the
        /// shooter is a MonsterRootBase; any other shooter leaves the effect's current speed.
        /// </summary>
        public override void Enter()
        {
            if(_effectProjectile._ShootingOwner != null)
            {
                MonsterRootBase monsterRoot = _effectProjectile._ShootingOwner as MonsterRootBase;

                if(monsterRoot != null)
                {
                    _effectProjectile._Effect.SetAnimationSpeed(monsterRoot._AtkSpeed);
                }
            }

            _effectProjectile._Effect.Play();
        }

        public override void Update()
        {
            // Ends the projectile when the effect is gone, has stopped animating, or has a
            // particle controller whose particles are no longer alive.
            if(_effectProjectile._Effect == null || _effectProjectile._Effect._IsAnimationPlaying == false
                || (_effectProjectile._Effect._ParticleController != null && _effectProjectile._Effect._ParticleController.IsAlive == false))
            {
                _effectProjectile.ChangeState(ObjectState.CommonEnd, true);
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
                                // Events 31 to 33 come from the effect itself, one per crack.
                                // Subtracting 30 gives 1 to 3, so event 32 looks up
                                // "Particle-crack02".
                                case 31:
                                case 32:
                                case 33:
                                    {
                                        int keyIndex = (aniEvent._KeyIndex - 30);

                                        SimpleEffect effect = sender as SimpleEffect;
                                        
                                        Transform partilceTransform = GameUtil.FindTransformByName(effect.transform, "Particle-crack" + keyIndex.ToString("00"));

                                        // Each hit gets fresh clones of the owner's buffs, so
                                        // per-hit scope changes never touch the stored list.
                                        List<BuffEvent> sendBuffEvents = GameUtil.CloneBuffList(_owner._Buffs);

                                        _owner.SetSendBuffEvents(sendBuffEvents);

                                        foreach(var iter in sendBuffEvents)
                                        {
                                            iter._BuffAreaType = BuffAreaType.Circle;
                                            // The radius is a quarter of the particle's start
                                            // size, so a start size of 4 gives a 1-unit circle
                                            // covering the full 360 degrees.
                                            iter._BuffScope = partilceTransform.particleSystem.startSize * 0.25f;
                                            iter._BuffAngle = 360f;
                                        }

                                        // Buffs are centred on the crack particle's position
                                        // rather than the projectile's, and aimed along the
                                        // owner's forward.
                                        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(sendBuffEvents, partilceTransform.position, _owner.transform.forward);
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
    /// Adds nothing to the base finish state; it only fills the CommonEnd slot.
    /// </summary>
    protected class ShockWaveFinishState : EffectProjectileFinishState
    {
        public ShockWaveFinishState() : base() { }
        public ShockWaveFinishState(Projectile owner) : base(owner) { }
    }
}
