/*
 * Spawns a row of illusion objects in front of the assassin when the skill animation ends, and
 * runs each one through its own start, loop and end states. The skill's OnMessage builds the
 * damage buffs once, hands that same list and the effect level to every illusion, and starts it.
 * Each IllusionBase then drives its nested state machine from Unity's Update. The loop state reads
 * its lifetime and attack interval from a cloned buff list and repeatedly distributes buffs around
 * the illusion's position. It ends when the lifetime runs out or the casting player dies, and the
 * end state destroys the object once its end animation finishes.
 */
using System.Collections.Generic;
using UnityEngine;
using OBTARIX;

public class IllusionofDeathSkill : AssassinSkillBase
{
    /// <summary>
    /// Particle names in start, loop and end order; PreLoadEffects walks all of them, and the
    /// illusion states create the same names through CreateParticle.
    /// </summary>
    private string[] _ParticleNames = new string[] { "skill05_001_start", "skill05_001_loop", "skill05_001_end", };
    /// <summary>
    /// Number of illusions spawned per cast; it also sets how far ahead the last one stands, 0.05
    /// times this count along the forward axis.
    /// </summary>
    private int _illusionCount = 3;  //분신 생성 갯수
    #region For Base.
    public IllusionofDeathSkill()
        : base()
    {
        _AnimationFileName = "skill05_001";
    }

    public override void PrepareAssets()
    {
        // Registers the shared combat asset codes for the current effect level; levels 1 to 3
        // share the first and third codes and differ only in the second, level 4 uses its own
        // three, and any other level registers nothing.
        switch (_effectLevel)
        {
            case 1:
                {
                    SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(570121);
                    SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(570122);
                    SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(570123);
                }
                break;
            case 2:
                {
                    SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(570121);
                    SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(570132);
                    SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(570123);
                }
                break;
            case 3:
                {
                    SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(570121);
                    SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(570142);
                    SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(570123);
                }
                break;
            case 4:
                {
                    SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(570154);
                    SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(570155);
                    SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(570156);
                }
                break;
            default:
                {
                }
                break;
        }
    }

    public override void PreLoadEffects()
    {
        // Each particle is created with no parent and then deleted at once with zero delay, so
        // nothing stays in the scene; a null result is skipped.
        for (int i = 0; i < _ParticleNames.Length; ++i)
        {
            SimpleParticle particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_AssassinRoot.GetEffectPathKey(GetEffectKeyName(_ParticleNames[i])), "AssetBundleCacheNoDelete", null, null, null, null);
            if (particle != null)
                SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(particle.GetHashCode(), 0f);
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        // ret is never set in this method, so every event, including the EndAni that spawns the
        // illusions, is also passed on to base.OnMessage.
        var ret = false;

        if (evt != null)
        {
            switch (evt._commonEventType)
            {
                case CommonEventType.AnimationEvent:
                    {
                        var aniEvent = evt as AnimationEvent;

                        switch (aniEvent._AniEventType)
                        {
                            case AnimationEventType.EndAni:
                                {
                                    //분신
                                    List<BuffEvent> buffs = GameUtil.GetBuffs(_MyCode, _AssassinRoot);
                                    // Buffs are fetched and passed through SetDamageValue with
                                    // factor 1 once per cast, and the same list instance goes to
                                    // all illusions; each illusion reads it only through GetBuff,
                                    // which returns a clone.
                                    SetDamageValue(buffs, 1f);

                                    //출현 위치 계산.
                                    float baseDist = 0.05f;
                                    // Offsets grow by 0.05 per illusion along the owner's current
                                    // forward direction: with three illusions they stand 0.05,
                                    // 0.10 and 0.15 ahead of the owner, in a line.
                                    var startDist = _owner.transform.forward * baseDist;

                                    for (int i = 0; i < _illusionCount; ++i)
                                    {
                                        var shootingPos = _owner.transform.position + startDist;
                                        // Each illusion is created under the ObjectManager's
                                        // transform at its offset position; a failed creation only
                                        // skips setup, and the offset still advances for the next
                                        // one.
                                        var illusion = ObjectBase.Create(570124, SingletonGameObjectBase<ObjectManager>.Instance.transform, shootingPos);
                                        if (illusion)
                                        {
                                            var illusionCom = illusion.GetComponent<IllusionBase>();
                                            // Setup and start run inside this branch, where the
                                            // component is added here; on an active object
                                            // AddComponent runs IllusionBase.Awake right away, so
                                            // the state machine exists before ChangeState below.
                                            if (illusionCom == null)
                                            {
                                                illusionCom = illusion.AddComponent<IllusionBase>();
                                                if (illusionCom)
                                                {
                                                    illusionCom.SetPlayerInfo(_AssassinRoot, _effectLevel);
                                                    illusionCom.SetBuff(buffs);
                                                    // Entering CommonStart plays the start animation,
                                                    // particle and sound; the spawn position goes along
                                                    // as the state argument.
                                                    illusionCom.ChangeState(Constants.ObjectState.CommonStart, true, new object[] { shootingPos });
                                                }
                                            }
                                        }
                                        baseDist += 0.05f;
                                        startDist = _owner.transform.forward * baseDist;
                                    }
                                }
                                break;
                            default:
                                {
                                    //do nothing.
                                }
                                break;
                        }
                    }
                    break;
                default:
                    {
                        //do nothing.
                    }
                    break;
            }
        }

        if (!ret)
            return base.OnMessage(senderObj, evt);

        return ret;
    }
    #endregion
    #region Illusion Base
    /// <summary>
    /// The spawned illusion: it holds the casting assassin, the skill level and the shared buff
    /// list, builds a three-state machine in Awake and ticks it every frame.
    /// </summary>
    public class IllusionBase : ObjectBase
    {
        #region Common
        /// <summary>
        /// Set by SetPlayerInfo; GetEffectPathKey and the loop state's death check both read it.
        /// </summary>
        private AssassinBase _assassinBase = null;				// 플레이어 정보.
        /// <summary>
        /// Used as the level suffix in GetEffectPathKey.
        /// </summary>
        private int _skillLevel = 0;							// 스킬 레벨.
        /// <summary>
        /// Shared with the skill and the other illusions of the same cast; it is only handed out as
        /// a clone.
        /// </summary>
        private List<BuffEvent> _Buffs = null;					// 버프 정보
        #endregion

        #region For Base
        public IllusionBase()
            : base()
        {
        }

        protected override void Awake()
        {
            base.Awake();
            // Update skips ticking while this is null, so nothing runs before Awake has built the
            // machine.
            _StateMachine = new StateMachine<Constants.ObjectState, object>();			//상태 머신 생성.
            _StateMachine.AddState(Constants.ObjectState.CommonStart, new IllusionReadyState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonMove, new IllusionLoopState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonEnd, new IllusionFinishState(this));

            // The animation controller is looked up among the children and set up with the
            // assassin prefix and the animation folder that the state animations are played from.
            _AnimationController = GetComponentInChildren<AnimationControllerBase>();	//플레이어의 애니매이션 컨트롤 스크립트 획득.
            _AnimationController.Initialize(this, "assassin_", "SP1/" + "Characters/" + "Player/Assassin/animation/");
        }

        public override int GetEffectPathKey(string effectName)
        {
            // Adds a level suffix before resolving through the assassin: skill05_001_loop at level
            // 2 becomes skill05_001_loop_lv2. SetPlayerInfo must have run first, or _assassinBase
            // is null.
            return _assassinBase.GetEffectPathKey(effectName + "_lv" + _skillLevel);
        }

        public SimpleParticle CreateParticle(string effectName)
        {
            // Particles are attached to the child named Root, so they move with the illusion.
            return SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(GetEffectPathKey(effectName), "AssetBundleCacheNoDelete", transform.FindChild("Root"), null);
        }

        public override void Destroy()
        {
            // Hands the GameObject to ResourceManager with zero delay and does not call the base
            // Destroy.
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(gameObject, 0f);
        }
        #endregion
        #region Public Access Method

        /// <summary>
        /// 플레이어의 정보 세팅.
        /// </summary>
        /// <param name="assassinBase"></param>
        /// <param name="skillLevel"></param>
        public void SetPlayerInfo(AssassinBase assassinBase, int skillLevel)
        {
            _assassinBase = assassinBase;
            _skillLevel = skillLevel;
        }

        /// <summary>
        /// 플레이어의 정보 얻기.
        /// </summary>
        public AssassinBase GetPlayer()
        {
            return _assassinBase;
        }

        /// <summary>
        /// 버프 정보 셋팅.
        /// </summary>
        /// <param name="buffs"></param>
        public void SetBuff(List<BuffEvent> buffs)
        {
            _Buffs = buffs;
        }

        /// <summary>
        /// 버프 얻어오기.
        /// </summary>
        /// <returns></returns>
        public List<BuffEvent> GetBuff()
        {
            // Returns a new clone on each call, so callers can change the list without touching
            // the shared one; the loop state calls this on every attack tick.
            return GameUtil.CloneBuffList(_Buffs);
        }

        private void Update()
        {
            if (_StateMachine == null)
                return;

            // Unity calls this each frame, and it is what advances the illusion's states.
            _StateMachine.Update();
        }
        #endregion
    }
    /// <summary>
    /// Base for the illusion states; it only stores the owning IllusionBase for them.
    /// </summary>
    public class IllusionBaseeState : State<object>
    {
        /// <summary>
        /// State의 주인..
        /// </summary>
        protected IllusionBase _owner;

        /// <summary>
        /// 생성자.
        /// </summary>
        protected IllusionBaseeState()
        {
        }

        protected IllusionBaseeState(IllusionBase owner)
        {
            _owner = owner;
        }

        public override void Enter()
        {
            base.Enter();
        }

        public override void Leave()
        {
            base.Leave();
        }
    }
    /// <summary>
    /// First state: it plays the start animation, particle and a one-shot sound, and moves to
    /// CommonMove when that animation reports EndAni.
    /// </summary>
    private class IllusionReadyState : IllusionBaseeState
    {
        /// <summary>
        /// 생성자.
        /// </summary>
        /// <param name="owner"></param>
        public IllusionReadyState(IllusionBase owner)
            : base(owner)
        {
        }

        public override void Enter()
        {
            base.Enter();

            _owner._AnimationController.Play("skill_005_effect_start", false);

            _owner.CreateParticle("skill05_001_start");
            SingletonGameObjectBase<SoundManager>.Instance.Play(458071, 1f, false, Audio.MagnifyType.None);
        }

        public override void Leave()
        {
            base.Leave();
        }

        public override bool OnMessage(object senderObj, BaseEvent evt)
        {
            // ret stays false, so base.OnMessage also sees every event, including the EndAni that
            // changes state.
            var ret = false;

            if (evt != null)
            {
                switch (evt._commonEventType)
                {
                    case CommonEventType.AnimationEvent:
                        {
                            var aniEvent = evt as AnimationEvent;

                            switch (aniEvent._AniEventType)
                            {
                                case AnimationEventType.EndAni:
                                    {
                                        _owner._StateMachine.ChangeState(Constants.ObjectState.CommonMove);
                                    }
                                    break;
                                default:
                                    {
                                        //do nothing.
                                    }
                                    break;
                            }
                        }
                        break;
                    default:
                        {
                            //do nothing.
                        }
                        break;
                }
            }

            if (!ret)
                return base.OnMessage(senderObj, evt);

            return ret;
        }
    }
    /// <summary>
    /// Main phase: it keeps a looping particle and sound alive, sends itself an attack every
    /// _atkTick seconds, and ends after _playTime seconds or when the casting player is dead.
    /// </summary>
    private class IllusionLoopState : IllusionBaseeState
    {
        private SimpleParticle _particle;
        private Audio _sound;
        /// <summary>
        /// Seconds left before the illusion ends; taken from the buff list on Enter.
        /// </summary>
        private float _playTime = 0f;
        /// <summary>
        /// Countdown to the next attack; it is reset to _atkTick each time it reaches zero.
        /// </summary>
        private float _curTick = 0f;
        private float _atkTick = 0f;

        public IllusionLoopState(IllusionBase owner)
            : base(owner)
        {
        }

        public override void Enter()
        {
            base.Enter();

            _owner._AnimationController.Play("skill_005_effect_loop", false);

            _particle = _owner.CreateParticle("skill05_001_loop");
            // The loop sound starts only while none is held; Leave stops it and clears the field,
            // so a later entry gets a new one.
            if (_sound == null)
                _sound = SingletonGameObjectBase<SoundManager>.Instance.Play(458070, 1f, true, Audio.MagnifyType.None);

            // If several ProjDamageEvent entries exist, the last one wins; with none, both values
            // keep what they held before, which is 0 on first entry.
            List<BuffEvent> baseBuffs = _owner.GetBuff();
            for (int i = 0, cnt = baseBuffs.Count; i < cnt; ++i)
            {
                var projBuff = baseBuffs[i] as ProjDamageEvent;
                if (projBuff != null)
                {
                    _playTime = projBuff._ProjLifeValue;
                    _atkTick = projBuff._ProjAtkTick;
                }
            }
            // Starting the countdown at the full interval delays the first attack by one interval
            // instead of firing it on entry.
            _curTick = _atkTick;
        }

        public override void Leave()
        {
            base.Leave();

            SingletonGameObjectBase<SoundManager>.Instance.Stop(_sound);
            _sound = null;

            if (_particle != null)
                SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_particle.GetHashCode(), 0f);
        }

        public override void Update()
        {
            // A zero or negative frame time, as with a timeScale of 0, skips all timing for the
            // frame.
            if (Time.deltaTime <= 0f)
                return;

            // A dead casting player ends the illusion at once; a null player skips this check.
            if (_owner.GetPlayer() != null && _owner.GetPlayer()._IsDie)
            {
                _owner._StateMachine.ChangeState(Constants.ObjectState.CommonEnd);
                return;
            }

            if (_playTime > 0f)
                _playTime -= Time.deltaTime;

            // No return follows this change, so the attack tick below still runs in the same
            // frame; for example, _playTime 3 with a deltaTime of 0.02 reaches zero after about
            // 150 frames.
            if (_playTime <= 0f)
            {
                _owner._StateMachine.ChangeState(Constants.ObjectState.CommonEnd);
            }

            if (_curTick > 0f)
                _curTick -= Time.deltaTime;

            // For example, an _atkTick of 0.5 sends an attack about every 0.5 seconds; with an
            // _atkTick of 0, _curTick is reset to zero and an attack goes out on every frame.
            if (_curTick <= 0f)
            {
                _curTick = _atkTick;
                // The attack is delivered by calling this state's own OnMessage with an Attack
                // animation event.
                OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Attack, 0));
            }
        }

        public override bool OnMessage(object senderObj, BaseEvent evt)
        {
            var ret = false;

            if (evt != null)
            {
                switch (evt._commonEventType)
                {
                    case CommonEventType.AnimationEvent:
                        {
                            var aniEvent = evt as AnimationEvent;

                            switch (aniEvent._AniEventType)
                            {
                                case AnimationEventType.Attack:
                                    {
                                        // Buffs are distributed from the illusion's position using
                                        // a new clone on each tick; the returned list is not used.
                                        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(_owner.GetBuff(), _owner.transform.position);
                                    }
                                    break;
                                default:
                                    {
                                        //do nothing.
                                    }
                                    break;
                            }
                        }
                        break;
                    default:
                        {
                            //do nothing.
                        }
                        break;
                }
            }

            if (!ret)
                return base.OnMessage(senderObj, evt);

            return ret;
        }
    }
    /// <summary>
    /// Last state: it plays the end animation, particle and sound, and destroys the illusion when
    /// the end animation reports EndAni.
    /// </summary>
    private class IllusionFinishState : IllusionBaseeState
    {
        public IllusionFinishState(IllusionBase owner)
            : base(owner)
        {
        }

        public override void Enter()
        {
            base.Enter();

            _owner._AnimationController.Play("skill_005_effect_end", false);

            _owner.CreateParticle("skill05_001_end");
            SingletonGameObjectBase<SoundManager>.Instance.Play(458069, 1f, false, Audio.MagnifyType.None);
        }

        public override void Leave()
        {
            base.Leave();
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool OnMessage(object senderObj, BaseEvent evt)
        {
            var ret = false;

            if (evt != null)
            {
                switch (evt._commonEventType)
                {
                    case CommonEventType.AnimationEvent:
                        {
                            var aniEvent = evt as AnimationEvent;

                            switch (aniEvent._AniEventType)
                            {
                                case AnimationEventType.EndAni:
                                    {
                                        // These states remove the illusion only here.
                                        _owner.Destroy();
                                    }
                                    break;
                                default:
                                    {
                                        //do nothing.
                                    }
                                    break;
                            }
                        }
                        break;
                    default:
                        {
                            //do nothing.
                        }
                        break;
                }
            }

            if (!ret)
                return base.OnMessage(senderObj, evt);
            return ret;
        }
    }
    #endregion
}
