/*
 * Casts a black hole projectile. Enter clears any leftover cast effect and arms a 0.5 s timer, and
 * StartSkillAnimation adds a cast effect on the owner. When the timer runs out, Update spawns one
 * projectile at the target, or at the owner when there is none. The projectile runs a state
 * machine built from the three nested states: ready plays a start effect until its animation
 * stops, play loops an effect and sound while sending Attack events to the projectile, and finish
 * applies a damage buff on Attack and marks the projectile finished once its end effect stops. The
 * play state keeps the casting monster as _mon to find its fogs and to end early if it dies.
 */
using UnityEngine;
using System.Collections.Generic;

public class LichSkillAction4State : MonsterSkillStateBase
{
    protected SimpleEffect _effect;
    /// <summary>
    /// Countdown in seconds from Enter. The projectile is spawned on the frame it reaches zero or
    /// below.
    /// </summary>
    protected float _delay;

    public LichSkillAction4State(MonsterRootBase owner)
        : base(owner)
    {
    }

    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(4);
    }
    
    public override void Enter()
    {
        base.Enter();

        // Deletes an effect left from an earlier cast before StartSkillAnimation creates the new
        // one.
        ClearEffects();
        _delay = 0.5f;
    }
    public override void StartSkillAnimation()
    {
        base.StartSkillAnimation();

        _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("4"), "AssetBundleCacheAutoDelete", _owner.transform);
    }

    private void ClearEffects()
    {
        if (_effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
            _effect = null;
        }
    }

    public override void Update()
    {
        base.Update();

        // Spawns once per Enter: with 0.5 and 0.2 s frames, _delay goes 0.3, 0.1, -0.1 and spawns.
        // The negative value keeps this block from running again.
        if (_delay > 0f)
        {
            _delay -= Time.deltaTime;
            if (_delay <= 0f)
            {
                // Projectile info comes from the owner and this state's _BuffEvents.
                var projInfo = GameUtil.GetDefaultEffectProjectileInfo(_owner, _BuffEvents);

                // A new machine per cast. The ready state switches to CommonMove and the play
                // state to CommonEnd, so the three keys chain start, loop and end.
                StateMachine<Constants.ObjectState, object> fsm = new StateMachine<Constants.ObjectState, object>();
                fsm.SetGlobalState(new EffectProjectileGlobalState());
                // The ready state needs only its effect key. The play and finish states also get
                // the owner, which the play state watches and searches for fogs.
                fsm.AddState(Constants.ObjectState.CommonStart, new LichSkill4ReadyState(_owner.GetEffectPathKey("4_blackhole_start")));
                fsm.AddState(Constants.ObjectState.CommonMove, new LichSkill4PlayState(_owner.GetEffectPathKey("4_blackhole_loop"), _owner));
                fsm.AddState(Constants.ObjectState.CommonEnd, new LichSkill4FinishState(_owner.GetEffectPathKey("4_blackhole_end"), _owner));

                // Falls back to the owner's own position when no target is set.
                var targetPos = _owner.transform.position;
                if (_owner._TargetObject != null)
                {
                    targetPos = _owner._TargetObject.transform.position;
                }
                Projectile proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(0, null, targetPos, projInfo, fsm, _owner.transform);
                // Reparented under the ObjectManager's game object, so its placement no longer
                // depends on the lich's transform.
                proj.transform.parent = SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform;
            }
        }
    }

    public override void Leave()
    {
        base.Leave();
        ClearEffects();
    }

    /// <summary>
    /// Attack events are consumed here without any action, so the base class never handles them.
    /// Other events go to base.OnMessage.
    /// </summary>
    public override bool OnMessage(object sender, BaseEvent evt)
    {
        bool isProcess = false;

        // Animation Event 왔음
        if (evt._commonEventType == CommonEventType.AnimationEvent)
        {
            // Animation Event 타입만큼 해당 Animation Event 로 다시 형변환해서 사용해보자.
            AnimationEvent aniEvent = evt as AnimationEvent;

            switch (aniEvent._AniEventType)
            {
                // 공격시
                case AnimationEventType.Attack:                    
                    {
                        isProcess = true;
                    }
                    break;
            }
        }

        if (isProcess == true)
        {
            return true;
        }

        return base.OnMessage(sender, evt);
    }

    /// <summary>
    /// First projectile state: shows the start effect and moves to CommonMove once that effect's
    /// animation stops playing.
    /// </summary>
    public class LichSkill4ReadyState : BaseProjectileState
    {
        protected int _pathKey;
        protected SimpleEffect _effect;

        // 투사체._BasicData 에 따로 상태에서만 사용하는 데이터 갖고 있기 애매해서 여기다가 인스턴스 변수로 들고 있다.
        protected EffectProjectile _effectProjectile;

        /// <summary>
        /// Used by the caster. The projectile owner arrives later through SetOwner, which also
        /// caches it as an EffectProjectile.
        /// </summary>
        public LichSkill4ReadyState(int pathKey)
        {
            _pathKey = pathKey;
        }

        public LichSkill4ReadyState(Projectile owner)
            : base(owner)
        {
            _effectProjectile = _owner as EffectProjectile;
        }

        public override void SetOwner(Projectile owner)
        {
            // 상태를 붙힐대 자동으로 호출해준다.
            base.SetOwner(owner);
            _effectProjectile = _owner as EffectProjectile;
        }

        public override void Enter()
        {
            // Parented to the projectile's transform, so it appears where the projectile was
            // created.
            _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_pathKey, "AssetBundleCacheAutoDelete", _owner.transform);
        }

        public override void Update()
        {
            if (_effect.animation == null)
            {
                return;
            }

            if (_effect.animation.isPlaying == false)
            {
                _owner.ChangeState(Constants.ObjectState.CommonMove);
            }
        }

        /// <summary>
        /// Deletes the start effect when CommonMove takes over.
        /// </summary>
        public override void Leave()
        {
            if (_effect != null)
            {
                SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
                _effect = null;
            }
        }
    }

    /// <summary>
    /// Middle projectile state: loops an effect and sound and sends an Attack event to the
    /// projectile each _AttackTickTime. It moves to CommonEnd after _LifeValue seconds, or as soon
    /// as the lich is gone or dead.
    /// </summary>
    public class LichSkill4PlayState : BaseProjectileState
    {
        protected int _pathKey;
        protected SimpleEffect _effect;

        // 투사체._BasicData 에 따로 상태에서만 사용하는 데이터 갖고 있기 애매해서 여기다가 인스턴스 변수로 들고 있다.
        protected EffectProjectile _effectProjectile;

        protected float _elapsedTime;
        protected float _elapsedTickTime;

        /// <summary>
        /// The Magnet2 buff found among the projectile's buffs on first Enter and reused afterward.
        /// </summary>
        protected BuffEvent magnet2Evt;

        protected MonsterRootBase _mon;

        protected OBTARIX.Audio _audio;
        /// <summary>
        /// Seconds until the sound is played again. PlaySound resets it to the same value.
        /// </summary>
        protected float _soundTime = 3.996f;

        public LichSkill4PlayState(int pathKey, MonsterRootBase mon)
        {
            _pathKey = pathKey;
            _mon = mon;
        }

        public LichSkill4PlayState(Projectile owner)
            : base(owner)
        {
            _effectProjectile = _owner as EffectProjectile;
        }

        public override void SetOwner(Projectile owner)
        {
            // 상태를 붙힐대 자동으로 호출해준다.
            base.SetOwner(owner);
            _effectProjectile = _owner as EffectProjectile;
        }

        public override void Enter()
        {
            // 빨아들이는 버프는 레이저를 쏠 때 설정한 버프를 적용시킨다.
            if (magnet2Evt == null)
            {
                // No break, so if several Magnet2 buffs exist the last one in _Buffs is kept.
                for (int i = 0; i < _owner._Buffs.Count; i++)
                {
                    var code = (BuffCodes)_owner._Buffs[i]._BuffCode;
                    if (code == BuffCodes.Magnet2)
                    {
                        magnet2Evt = _owner._Buffs[i];
                    }
                }
            }

            _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_pathKey, "AssetBundleCacheAutoDelete", _owner.transform);
            PlaySound();
        }

        public override void Update()
        {
            if (_mon == null || _mon._IsDie)
            {
                _owner.ChangeState(Constants.ObjectState.CommonEnd);
                return;
            }

            _elapsedTickTime += Time.deltaTime;
            // Tick example: with _AttackTickTime 0.5 an Attack goes out roughly every half second,
            // with time past the tick dropped by the reset.
            if (_elapsedTickTime >= _owner._AttackTickTime)
            {
                _elapsedTickTime = 0f;
            
                _owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Attack, 0));
            }

            _elapsedTime += Time.deltaTime;
            // Lifetime counts from entering this state, not from the projectile's creation, so the
            // ready phase does not shorten it.
            if (_elapsedTime >= _owner._LifeValue)
            {
                _owner.ChangeState(Constants.ObjectState.CommonEnd);
            }

            // Replays the sound every 3.996 s while the state runs. PlaySound stops the previous
            // audio before starting a new one.
            _soundTime -= Time.deltaTime;
            if(_soundTime <= 0f)
            {
                PlaySound();
            }
        }

        /// <summary>
        /// Stops the looping sound so it does not outlive the play state.
        /// </summary>
        public override void Leave()
        {
            ClearSound();

            if (_effect != null)
            {
                SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
                _effect = null;
            }
        }

        protected void PlaySound()
        {
            ClearSound();

            _soundTime = 3.996f;
            _audio = SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(455308, 1.0f, false, OBTARIX.Audio.MagnifyType.None);
        }
        protected void ClearSound()
        {
            if (_audio != null)
            {
                SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Stop(_audio);
                _audio = null;
            }
        }

        /// <summary>
        /// On Attack, first applies every projectile buff via AutoDistributionBuffs, then sends one
        /// Magnet2 clone to the lich's fogs within its _BuffScope of the projectile. Non-Attack
        /// events return false and reach no base handler.
        /// </summary>
        public override bool OnMessage(object sender, BaseEvent evt)
        {
            bool isProcess = false;

            // Animation Event 왔음
            if (evt._commonEventType == CommonEventType.AnimationEvent)
            {
                // Animation Event 타입만큼 해당 Animation Event 로 다시 형변환해서 사용해보자.
                AnimationEvent aniEvent = evt as AnimationEvent;

                switch (aniEvent._AniEventType)
                {
                    // 공격시
                    case AnimationEventType.Attack:
                        {
                            // 흡입 버프를 적용시킨다.
                            var cloneList = GameUtil.CloneBuffList(_owner._Buffs);
                            SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(cloneList);

                            List<ObjectBase> targets = new List<ObjectBase>();

                            // 리치, 네크로플레이스 리치 상태에 따라 구분하여 처리
                            if (_mon is Lich)
                            {
                                var lich = _mon as Lich;
                                if (lich != null)
                                {
                                    for (int i = 0; i < lich._Fogs.Count; i++)
                                    {
                                        // Straight-line distance against the Magnet2 scope, e.g.
                                        // with scope 6 a fog 5 away is pulled and one 7 away is
                                        // not.
                                        if (Vector3.Distance(_owner.transform.position, lich._Fogs[i].transform.position) <= magnet2Evt._BuffScope)
                                        {
                                            targets.Add(lich._Fogs[i]);
                                        }
                                    }
                                }
                            }

                            // A second, independent check for ObdeniaLich, which keeps its own
                            // _Fogs list.
                            if (_mon is ObdeniaLich)
                            {
                                var obdeniaLich = _mon as ObdeniaLich;
                                if (obdeniaLich != null)
                                {
                                    for (int i = 0; i < obdeniaLich._Fogs.Count; i++)
                                    {
                                        if (Vector3.Distance(_owner.transform.position, obdeniaLich._Fogs[i].transform.position) <= magnet2Evt._BuffScope)
                                        {
                                            targets.Add(obdeniaLich._Fogs[i]);
                                        }
                                    }
                                }
                            }

                            SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvent(targets, magnet2Evt.Clone());
                            isProcess = true;
                        }
                        break;
                }
            }

            return isProcess;
        } // OnMessage()
    } // LichSkill4PlayState

    /// <summary>
    /// Last projectile state: plays the end effect and sound and applies the damage buff on Attack.
    /// It marks the projectile finished once the end effect's animation stops.
    /// </summary>
    public class LichSkill4FinishState : BaseProjectileState
    {
        protected int _pathKey;
        protected SimpleEffect _effect;

        // 투사체._BasicData 에 따로 상태에서만 사용하는 데이터 갖고 있기 애매해서 여기다가 인스턴스 변수로 들고 있다.
        protected EffectProjectile _effectProjectile;

        // 사라질 때 적용하는 버프
        protected BuffEvent damageEvt;

        protected MonsterRootBase _mon;

        public LichSkill4FinishState(int pathKey, MonsterRootBase mon)
        {
            _pathKey = pathKey;
            _mon = mon;
        }

        public LichSkill4FinishState(Projectile owner)
            : base(owner)
        {
            _effectProjectile = _owner as EffectProjectile;
        }

        public override void SetOwner(Projectile owner)
        {
            // 상태를 붙힐대 자동으로 호출해준다.
            base.SetOwner(owner);
            _effectProjectile = _owner as EffectProjectile;
        }

        /// <summary>
        /// Scans the projectile's buffs for any damage code. With more than one match, the last
        /// wins.
        /// </summary>
        public override void Enter()
        {
            // 데미지 버프를 찾아서 처리한다.
            for (int i = 0; i < _owner._Buffs.Count; i++)
            {
                var code = (BuffCodes)_owner._Buffs[i]._BuffCode;
                switch (code)
                {
                    case BuffCodes.Damage_NormalAttack:
                    case BuffCodes.Damage_SkillAttack:
                    case BuffCodes.Damage_MaxHpPer:
                    case BuffCodes.Damage_PetSkill:
                    case BuffCodes.Damage_MonsterNormalAttack:
                    case BuffCodes.Damage_RaidBossAttack:
                        {
                            // 데미지 버프
                            damageEvt = _owner._Buffs[i];
                        }
                        break;
                }
            }

            _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_pathKey, "AssetBundleCacheAutoDelete", _owner.transform);
            _effect.SetOwner(_owner);

			// Played once and not stored, so nothing stops it when the state ends.
			SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(455309, 1.0f, false, OBTARIX.Audio.MagnifyType.None);
        }

        public override void Update()
        {
            if (_effect.animation == null)
            {
                return;
            }

            if (_effect.animation.isPlaying == false)
            {
                if (_effect != null)
                {
                    SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
                    _effect = null;
                }

                // Signals that the projectile is done. The finish state makes no further state
                // change.
                _owner.SetFinished(true);
            }
        }

        public override bool OnMessage(object sender, BaseEvent evt)
        {
            bool isProcess = false;

            // Animation Event 왔음
            if (evt._commonEventType == CommonEventType.AnimationEvent)
            {
                // Animation Event 타입만큼 해당 Animation Event 로 다시 형변환해서 사용해보자.
                AnimationEvent aniEvent = evt as AnimationEvent;

                switch (aniEvent._AniEventType)
                {
                    // 공격시
                    case AnimationEventType.Attack:
                        {
                            // In party play, a client that is not the net master reports the event
                            // as handled without applying damage. Only the master, or a solo game,
                            // deals it.
                            if (SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay && !SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster)
                                return true;

                            // 데미지 버프 적용시킨다
                            SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuff(damageEvt.Clone());
                            isProcess = true;
                        }
                        break;
                }
            }

            // Non-Attack events are not handled and no base handler is consulted.
            return isProcess;
        } // OnMessage()
    } // LichSkill4FinishState
}
