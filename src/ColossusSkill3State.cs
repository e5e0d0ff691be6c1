/*
 * Skill 3 of the colossus summons a stone that sprays souls homing on the hero. On entry it plays
 * the skill animation, resets rotation and attaches a link effect to the left hand bone. Attack
 * key 0 removes that effect, spawns the stone projectile and sends the skill's buffs through
 * automatic distribution. The stone's play state waits for its animation to stop or for its Attack
 * event. Its finish state then spawns a soul every 0.05 seconds at a random spot ahead. Each soul
 * flies at the hero and, once within reach, explodes with a small circular hit.
 */
using OBTARIX;
using System;
using System.Collections.Generic;
using UnityEngine;
using Proj;

public class ColossusSkill3State : ColossusBaseSkillState
{
    //======================================================================
    // Variable
    //======================================================================

    protected float _delayWave;
    protected float _delayTime;

    protected SimpleEffect _handEffect;
    protected Projectile _stoneProjectile;


    public ColossusSkill3State(MonsterRootBase owner)
        : base(owner)
    {
        _SkillType = 3;
    }

    public override void Enter()
    {
        PlayEnterAnimation();

        _owner.transform.localRotation = Quaternion.identity;
        InitParameter();
        CreateHandEffect();
    }

    public void CreateHandEffect()
    {
        if (_handEffect != null)
        {
            DestroyHandEffect();
        }

        // The hand bone is found by name; if the model lacks it, no link effect is made and
        // DestroyHandEffect later does nothing.
        Transform BoneTransform = GameUtil.FindTransformByName(_owner.transform, "Bip001 L Hand");
        if (BoneTransform != null)
        {
            _handEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("skill03_link"), "AssetBundleCacheAutoDelete", BoneTransform);
        }
    }

    public void DestroyHandEffect()
    {
        if (_handEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_handEffect.GetHashCode());
            _handEffect = null;
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isAniEvent = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent aniEvent = evt as AnimationEvent;
                    switch (aniEvent._AniEventType)
                    {
                        case AnimationEventType.Attack:
                            {
                                switch (aniEvent._KeyIndex)
                                {
                                    case 0:
                                        {                                            
                                            // Key 0 ends the charge, so the link effect is removed
                                            // before the stone appears.
                                            DestroyHandEffect();
                                            PlayStoneAttack();
                                            // A cloned buff list is registered as the owner's sent
                                            // buffs, then ObjectManager distributes it with its
                                            // automatic targeting.
                                            List<BuffEvent> tempBuffs = GameUtil.CloneBuffList(_BuffEvents);
                                            
                                            _owner.SetSendBuffEvents(tempBuffs);
                                            SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(tempBuffs);
                                            
                                            isAniEvent = true;
                                        }
                                        break;
                                    // Key 1 is consumed with no action so it does not reach the
                                    // base handler.
                                    case 1:
                                        {
                                            isAniEvent = true;
                                        }
                                        break;
                                }
                            }
                            break;
                    }
                }
                break;
        }

        if (isAniEvent)
        {
            return true;
        }

        //기본 이벤트 처리
        return base.OnMessage(senderObj, evt);
    }

    public void PlayStoneAttack()
    {
        ProjectileInfo info = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);
        StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
        // The stone runs the ready state under CommonStart, StonePlayState under CommonMove and
        // StoneFinishState under CommonEnd.
        stateMachine.AddState(Constants.ObjectState.CommonStart, new ProjectileReadyState());
        StonePlayState playState = new StonePlayState();
        stateMachine.AddState(Constants.ObjectState.CommonMove, playState);
        StoneFinishState finishState = new StoneFinishState();
        stateMachine.AddState(Constants.ObjectState.CommonEnd, finishState);
        // Spawned at the boss position lowered by 0.045 units, with no parent transform.
        Vector3 createPos = _owner.transform.position;
        createPos.y -= 0.045f;
        _stoneProjectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("skill03"), "AssetBundleCacheAutoDelete", createPos, info, stateMachine);
    }

    public override void Leave()
    {
        base.Leave();

        InitParameter();
    }

    protected void InitParameter()
    {
        // Reset on both Enter and Leave.
        _delayTime = 0;
    }


    public class StonePlayState : BaseProjectileState
    {
        protected UnityEngine.Animation _animation;
        protected AnimationControllerBase _animationControllerBase;

        public StonePlayState()
            : base()
        {
        }

        public StonePlayState(Projectile owner)
            : base(owner)
        {
        }

        public override void Enter()
        {
            base.Enter();
            // Only the first Animation and the first AnimationControllerBase under the projectile
            // are used; the controller is initialised with empty names.
            _animation = _owner.GetComponentInChildren<UnityEngine.Animation>();
            _animationControllerBase = _owner.GetComponentInChildren<AnimationControllerBase>();
            _animationControllerBase.Initialize(_owner, string.Empty, string.Empty);

        }

        public override void Update()
        {
            // The stone moves on as soon as its animation stops, or straight away if it has none.
            bool isFinish = true;

            if (_animation != null)
            {
                if (_animation.isPlaying)
                {
                    isFinish = false;
                }
            }

            if (isFinish)
            {
                _owner.ChangeState(Constants.ObjectState.CommonEnd, true);
            }
        }

        public override bool OnMessage(object sender, BaseEvent evt)
        {
            switch (evt._commonEventType)
            {
                case CommonEventType.AnimationEvent:
                    {
                        AnimationEvent aniEvent = evt as AnimationEvent;
                        switch (aniEvent._AniEventType)
                        {
                            case AnimationEventType.Attack:
                                {
                                    // Buffs go out only while the shooter lives; either way, one
                                    // Attack event moves the stone to its finish state.
                                    if (!CheckEnd())
                                    {
                                        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(_owner._Buffs);
                                    }
                                    _owner.ChangeState(Constants.ObjectState.CommonEnd, true);
                                }
                                return true;
                            case AnimationEventType.EndAni:

                                _owner.ChangeState(Constants.ObjectState.CommonEnd, true);
                                
                                return true;
                        }
                    }
                    break;
            }

            return false;
        }

        protected bool CheckEnd()
        {
            if (_owner == null)
            {
                return true;
            }

            if (_owner._ShootingOwner == null)
            {
                return true;
            }

            if (_owner._ShootingOwner._IsDie)
            {
                return true;
            }

            return false;
        }
    }

    public class StoneFinishState : ProjectileFinishState
    {
        /// <summary>
        /// Seed for the next random offset. It starts at 0 and, after each draw, is replaced by a
        /// new value from 1 to 9999.
        /// </summary>
        private int _useSeed;

        /// <summary>
        /// Countdown to the next soul. It starts at 0, so the first Update spawns one at once.
        /// </summary>
        protected float _curatkTime;
        protected float _projTic = 0.05f;

        public StoneFinishState()
            : base()
        {
        }

        public StoneFinishState(Projectile owner)
            : base(owner)
        {
        }

        public override void Enter()
        {
            base.Enter();
            // After base Enter, the finish delay is set to 3 seconds. At one soul per 0.05 seconds
            // and at most one per Update, that allows up to about 60 souls if the base state ends
            // after that delay.
            _delayTime = 3f;
        }

        public override void Update()
        {
            base.Update();

            _curatkTime -= Time.deltaTime;
            if (_curatkTime <= 0)
            {
                // The timer is reset rather than carried over, so a long frame still yields only
                // one soul.
                _curatkTime = _projTic;

                PlaySoulAttack();
            }
        }

        public void PlaySoulAttack()
        {
            ProjectileInfo info = GameUtil.GetDefaultProjectileInfo(_owner, _owner._Buffs);
            StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
            stateMachine.AddState(Constants.ObjectState.CommonStart, new ProjectileReadyState());
            SoulPlayState playState = new SoulPlayState();
            stateMachine.AddState(Constants.ObjectState.CommonMove, playState);

            List<BuffEvent> tempBuffs = GameUtil.CloneBuffList(_owner._Buffs);

            // Explosion buffs become 360 degree circles with reach 0.01 and scope 0.04.
            for (int i = 0; i < tempBuffs.Count; i++)
            {
                tempBuffs[i]._BuffAngle = 360f;
                tempBuffs[i]._BuffReach = 0.01f;
                tempBuffs[i]._BuffScope = 0.04f;
                tempBuffs[i]._BuffAreaType = BuffAreaType.Circle;
            }

            // The explosion effect key and the buffs are handed to the soul's play state; the
            // effect keys are looked up on the shooting colossus.
            playState.SetActionValue(_owner._ShootingOwner.GetEffectPathKey("skill03_soul_ex"), tempBuffs);

            SoulFinishState finishState = new SoulFinishState();
            stateMachine.AddState(Constants.ObjectState.CommonEnd, finishState);

            Vector3 outPos = _owner.transform.position + GetRandomPosition();
            // Souls spawn on the ground plane at the stone's position plus a random offset.
            outPos.y = 0f;

            SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner._ShootingOwner.GetEffectPathKey("skill03_soul"), "AssetBundleCacheAutoDelete", outPos, info, stateMachine);
        }

        protected Vector3 GetRandomPosition()
        {
            // Uses a private seed chain and restores the global state so other Random users are
            // unaffected.
            UnityEngine.Random.State tmpState = UnityEngine.Random.state;
            // Seeding from _useSeed on every call makes each offset depend only on this state's
            // own seed chain.
            UnityEngine.Random.seed = _useSeed;

            Vector3 forward = _owner.transform.forward;
            // Angle range is ±60 degrees, turned about the vertical axis.
            float angle = UnityEngine.Random.Range(-60f, 60f);
            // Distance up to 0.13 units; the result is an offset from the stone.
            float shotDistance = UnityEngine.Random.Range(0.001f, 0.130f);
            // For example, angle 30 with forward along +z gives direction (0.5, 0, 0.866), which
            // is then scaled to the drawn distance.
            Vector3 direction = Quaternion.AngleAxis(angle, Vector3.up) * forward;

            _useSeed = UnityEngine.Random.Range(1, 10000);

            UnityEngine.Random.state = tmpState;
            // Normalising keeps the length exactly equal to shotDistance; any height from a tilted
            // forward is zeroed afterwards in PlaySoulAttack.
            return direction.normalized * shotDistance;
        }
    }

    public class SoulPlayState : ProjectileMoveState
    {
        private int _effectPathKey;
        private float _delayTime;
        private float _speed;

        protected List<BuffEvent> _explosionBuffs;
        private Player _player;

        public SoulPlayState()
            : base()
        {
        }

        public SoulPlayState(Projectile owner)
            : base(owner)
        {
        }

        public override void SetActionValue(params object[] args)
        {
            // Arguments are matched by position and type; an argument of the wrong type leaves its
            // field unchanged.
            if (args[0] is int)
            {
                _effectPathKey = (int)args[0];
            }

            if (args[1] is List<BuffEvent>)
            {
                _explosionBuffs = (List<BuffEvent>)args[1];
            }
        }

        public override void Enter()
        {
            _delayTime = 1f;
            // Speed is 0.07 units per second toward the hero.
            _speed = 0.07f;
            // The hero is captured once on entry, and the soul chases that player object.
            _player = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
        }

        public override void Update()
        {
            if (CheckCrashAndMove())
            {
                Crash();
            }
        }

        public bool CheckCrashAndMove()
        {
            if (_player != null)
            {
                Vector3 pos = _owner.transform.position;
                Vector3 targetPos = _player.transform.position;

                float distance = Vector3.Distance(targetPos, pos);

                // The soul keeps moving while the gap is larger than one frame's step plus the
                // first explosion buff's reach. At 60 fps the step is about 0.0012, so with reach
                // 0.01 it crashes once it is within about 0.0112.
                if (distance > _speed * Time.deltaTime + _explosionBuffs[0]._BuffReach)
                {
                    // Moves straight toward the hero's current position by exactly one step.
                    Vector3 nextPos = (targetPos - pos).normalized;
                    _owner.transform.position = pos + nextPos * _speed * Time.deltaTime;

                    return false;
                }
                else
                {
                    return true;
                }
            }

            // With no hero, the soul explodes at once.
            return true;
        }

        public void Crash()
        {
            CollisionEffect(_effectPathKey);

            List<BuffEvent> tempBuffs = GameUtil.CloneBuffList(_explosionBuffs);

            // A fresh clone of the explosion buffs is distributed at the soul's position, with the
            // direction opposite its forward.
            SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(tempBuffs, _owner.transform.position, -_owner.transform.forward);

            _owner.ChangeState(Constants.ObjectState.CommonEnd, true);
        }
    }

    public class SoulFinishState : ProjectileFinishState
    {
        public SoulFinishState()
            : base()
        {
        }

        public SoulFinishState(Projectile owner)
            : base(owner)
        {
        }

        public override void Enter()
        {
            base.Enter();
            // Set after base Enter so that 0.05 replaces the base delay.
            _delayTime = 0.05f;
        }
    }
}
