/*
 * Runs a two-step archer skill: a first use lays a lingering ground projectile, and a second use
 * (or a timer) detonates it. On the "001B" SpawnEffect event, the skill builds a projectile with
 * its own state machine. The nested play state applies the projectile's buffs every _atkTick
 * seconds until the projectile's life runs out, then the finish state lets the particles fade and
 * finishes it. While that ground is in CommonMove, a hero's second press or re-entry calls
 * ActiveLinkedSkill. That method applies the explosion buffs at the ground, finishes the ground
 * and, through ResetCheck, starts the cooldown. ManualUpdate detonates on its own when the timer
 * runs out or the ground ends.
 */
using UnityEngine;
using System.Collections.Generic;

// 저주 화살통
public class DecayArrow : ArcherSkillBase, IHasLinkedSkill
{
    public DecayArrow()
    {
        // The clip the hero plays on the first use.
        _AnimationFileName = "skill02_001";
        // Passed to the critical check in Enter.
        _SkillCodeCount = 2;
    }

    /// <summary>
    /// How far in front of the archer the ground projectile spawns.
    /// </summary>
    protected float _distance = 0.045f;
    protected float _checkTick;     // 저주 화살통 사용 후 자동 폭발 시간
    protected bool _isExplosionCheck;   // 저주 화살통 특수 투사체 체크 유무
    protected bool _isHighLight;    // 저주 화살통 하이라이트 사용 유무
    protected SimpleEffect _rollingEffect;
    protected SimpleEffect _shootingEffect;
    /// <summary>
    /// Static, so it is shared by every DecayArrow instance. Each Enter overwrites it from the
    /// "proj_tic" column, and every play state reads it as its interval between damage ticks.
    /// </summary>
    public static float _atkTick = 0;
    /// <summary>
    /// Holds the ground projectile from its creation until ResetCheck clears it; a non-null value
    /// means a detonation is still possible.
    /// </summary>
    protected Projectile _decayGround;
    public Projectile _DecayGround { get { return _decayGround; } }

    /// <summary>
    /// The explosion buffs, applied only by ActiveLinkedSkill and always through a clone.
    /// </summary>
    protected List<BuffEvent> _explosionBuffs = new List<BuffEvent>();

    public override void SetTableData()
    {
        base.SetTableData();

        // 저주 보너스 스킬은 siteAdj가 동일하기 때문에 특수상황 체크가 없어 본 스킬의 코드에 +100만 해주도록 한다.
        _explosionBuffs = GameUtil.GetBuffs(_MyCode + 100, _ownerRoot);
    }

    protected override void SetBuffInfo()
    {
        base.SetBuffInfo();
        // The explosion list is tagged with the same source setting as the skill's main buffs.
        SetSourceType(_explosionBuffs);
    }

    /// <summary>
    /// Registers four assets for _effectLevel 1 to 4 plus one shared asset; any other level
    /// registers only the shared asset.
    /// </summary>
    public override void PrepareAssets()
    {
        switch (_effectLevel)
        {
            case 1:
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565211);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565223);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565212);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565201);
                break;
            case 2:
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565304);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565314);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565305);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565300);
                break;
            case 3:
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565404);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565415);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565405);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565400);
                break;
            case 4:
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565422);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565423);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565424);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565425);
                break;
        }
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(453816);
    }

    public override void PreLoadEffects()
    {
        SimpleEffect effect = null;
        // Each of the four level effects is created and deleted at once; a null result is skipped.
        effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("bomb_poision_lv" + _effectLevel));
        if (effect != null) SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode());

        effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill2_001a_001_lv" + _effectLevel));
        if (effect != null) SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode());

        effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill2_001a_002_lv" + _effectLevel));
        if (effect != null) SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode());

        effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill2_001b_lv" + _effectLevel));
        if (effect != null) SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode());
    }

    public override bool IsUseAble()
    {
        // A hero with a ground waiting to detonate can always use the skill, bypassing the base
        // checks, so the second press can reach Enter.
        if (_ownerRoot.IsHero() && _isExplosionCheck == true)
            return true;

        return base.IsUseAble();
    }

    protected override void CleanEffect()
    {
        if (_rollingEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_rollingEffect.GetHashCode());
            _rollingEffect = null;
        }

        if (_shootingEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_shootingEffect.GetHashCode());
            _shootingEffect = null;
        }
    }

    public override void InputAction()
    {
        // Detonation needs all four conditions. The owner must be a hero, a ground must be pending
        // and still referenced, and that ground must be in CommonMove, not still starting or
        // already ending.
        if (_ownerRoot.IsHero() && _isExplosionCheck && _decayGround != null && _decayGround._StateMachine._CurrentKey == Constants.ObjectState.CommonMove)
        {
            ActiveLinkedSkill();
        }
    }
    
    public void PlayExplosionEffect()
    {
        // 폭발 이펙트
        SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("bomb_poision_lv" + _effectLevel), spawnPos: _decayGround.transform.position);
    }

    public void PlayExplosionSound()
    {
        // 폭발 사운드
        SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(453817, 1);
    }

    // 저주 폭발 호출실행
    public void ActiveLinkedSkill()
    {
        // The explosion list is cloned and given damage values for index 1. The buffs are then
        // applied from the ground's position and facing, and the detonation is reported to the
        // network.
        List<BuffEvent> defaultBuffEvents = GameUtil.CloneBuffList(_explosionBuffs);
        SetDamageValue(defaultBuffEvents, 1);

        List<ObjectBase> activeRangeTargets = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(defaultBuffEvents, _decayGround.transform.position, _decayGround.transform.forward);

        NetProxy.PlayerProxy.LinkedSkill(_ownerRoot, _MyCode);
        PlayExplosionEffect();
        PlayExplosionSound();
        _shakeCameraMode = Constants.ShakeCameraMode.Strong;
        ShakeCamera();

        // The ground is finished before ResetCheck clears the reference and starts the cooldown;
        // in the other order the ground would already be null here.
        _decayGround.SetFinished(true);
        ResetCheck();
    }

    public override void Enter()
    {
        // 공격력 n배
        GameUtil.CheckUserSKillCritical(_ownerRoot, _MyCode, _SkillCodeCount);

        // Read on every entry, for hero and non-hero owners, before any branch.
        _atkTick = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode, "proj_tic");
        
        if (_ownerRoot.IsHero())
        {
            // Second-press path: it detonates and leaves the state at once. There is no animation,
            // mana cost or super armor. Auto-play heroes and AI owners go to AutoPlayerIdle, all
            // others to _nextStateID.
            if (_checkTick > 0 && _isExplosionCheck && _decayGround != null && _decayGround._StateMachine._CurrentKey == Constants.ObjectState.CommonMove)
            {
                ActiveLinkedSkill();

                if ((_ownerRoot.IsHero() && SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto) ||
                    _ownerRoot.IsAIHero() || _ownerRoot.IsAIPuppet())
                {
                    _ownerRoot.ChangeState(Constants.ObjectState.AutoPlayerIdle);
                }
                else
                {
                    _ownerRoot.ChangeState(_nextStateID);
                }

                return;
            }

            // First-use path for a hero: it clears effects left from an earlier use and applies
            // the current move input so the archer faces the chosen direction.
            CleanEffect();

            _ownerRoot.MoveInputProcess();

            // 애니메이터의 전체 동작 실행 시간
            float animationTime = _ownerRoot._AnimationController.GetClipPlayTime(_AnimationFileName) * (1f / _ownerRoot._AtkSpeed);

            // 공격 다음 상태로 가기 위한 액션키 실행 가능 시간 등록
            StartInputCheckForNextState(animationTime - _skillInputAllowTime, animationTime);

            // 마나소모
            if (SingletonGameObjectBase<FieldPlayManager>.Instance._IsNonNeedMp == false)
                AddMp(-_NeedMp);

            _ownerRoot._MoveController.Stop();
            _ownerRoot._AnimationController.Play(_AnimationFileName, _ownerRoot._AtkSpeed, WrapMode.Once, false);
        }
        else
        {
            base.Enter();
        }

        // A value of -1 means the avoidance priority has not yet been overridden. The original is
        // saved once and replaced with 35 together with super armor, so repeated entries do not
        // overwrite the saved value.
        if (_orgAvoidancePriority == -1)
        {
            _ArcherRoot.SetSuperArmor(true);
            _DefaultAvoidancePriority = 35;
            _orgAvoidancePriority = _ArcherRoot._NavAgentController._Agent.avoidancePriority;
            _ArcherRoot._NavAgentController._Agent.avoidancePriority = _DefaultAvoidancePriority;
        }

        // unbeatable
        float unbeatable = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode, "unbeatable");
        // A duration of zero or less grants no invincibility. Only attack speeds above 1 shorten
        // it: 0.6 s at speed 1.5 becomes 0.4 s, and speeds of 1 or less keep the full value.
        if (unbeatable > 0)
        {
            float atkSpeed = _ArcherRoot._AtkSpeed;
            if (atkSpeed > 1f)
            {
                unbeatable /= atkSpeed;
            }

            _ArcherRoot.SetInvincible(unbeatable);
        }
    }

    public override void ManualUpdate()
    {
        // Runs only for a hero with a pending ground.
        if (_ownerRoot.IsHero() && _isExplosionCheck == true)
        {
            // 저주 폭발 스킬 하이라이트 추가
            if (_isHighLight == false && _decayGround != null && _decayGround._StateMachine._CurrentKey == Constants.ObjectState.CommonMove)
            {
                _isHighLight = true;
                SetHighLightEffect(_isHighLight);
            }

            // 저주 폭발 시간 체크
            if (_checkTick > 0)
            {
                // Tick Update
                _checkTick -= Time.deltaTime;
                // Any of three triggers ends the wait: the timer runs out, the ground reaches
                // CommonEnd, or the reference is gone.
                bool activeLinkedSkillCall = false;

                // Tick End
                if (_checkTick <= 0)
                {
                    activeLinkedSkillCall = true;
                }

                // 저주 화살통 수명 종료 조건 체크
                if (_decayGround != null && _decayGround._StateMachine._CurrentKey == Constants.ObjectState.CommonEnd)
                {
                    activeLinkedSkillCall = true;
                }

                // 저주 화살통 파괴 조건
                if (_decayGround == null)
                {
                    activeLinkedSkillCall = true;
                }

                if (activeLinkedSkillCall == true)
                {
                    // The explosion happens only if the ground still exists; ResetCheck runs
                    // either way, so the cooldown starts even without an explosion.
                    if (_decayGround != null)
                        ActiveLinkedSkill();

                    ResetCheck();
                }
            }
        }
    }

    public override void Leave()
    {
        base.Leave();

        // A hero that leaves with no ground laid, for example before the "001B" event, resets and
        // starts the cooldown. If a ground exists, the pending state is kept so it can still
        // detonate.
        if (_ownerRoot.IsHero() && _decayGround == null)
        {
            ResetCheck();
        }
    }

    protected void ResetCheck()
    {
        // Clears every piece of pending state, starts the cooldown and removes the highlight; the
        // same state is set again only by the "001B" event.
        _checkTick = 0;
        _isExplosionCheck = false;
        _decayGround = null;
        SetCoolTime();

        _isHighLight = false;
        SetHighLightEffect(_isHighLight);
    }

    // 메세지 받는 입구
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool ret = false;

        if (evt != null)
        {
            switch (evt._commonEventType)
            {
                case CommonEventType.InputActionEvent:
                    {
                        InputActionEvnet inputEvt = evt as InputActionEvnet;
                        if (inputEvt != null)
                        {
                            // Only the hero's input for this skill code is routed to InputAction.
                            // It counts as handled even when InputAction does nothing.
                            if (_ownerRoot.IsHero() && _MyCode == inputEvt._actionCode)
                            {
                                InputAction();
                                ret = true;
                            }
                        }
                    }
                    break;
                case CommonEventType.AnimationEvent:
                    {
                        AnimationEvent animationEvt = evt as AnimationEvent;
                        switch (animationEvt._AniEventType)
                        {
                            case AnimationEventType.Other:
                                {
                                    // 영보드 승월 스킬에 대한 예외 처리
                                    if (animationEvt._KeyName.Contains("detach"))
                                    {
                                        if (_shootingEffect != null)
                                        {
                                            _shootingEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.transform);
                                        }
                                    }

                                    ret = true;
                                }
                                break;
                            case AnimationEventType.SpawnEffect:
                                {
                                    // Uppercasing lets key names such as "001a" match.
                                    switch (animationEvt._KeyName.ToUpper())
                                    {
                                        // 스킬 이펙트
                                        case "001A":
                                            {
                                                // Both effects follow the archer at its attack
                                                // speed. They do not remove themselves; CleanEffect
                                                // or the detach key handles them.
                                                _rollingEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill2_001a_001_lv" + _effectLevel), parent: _ArcherRoot.transform);
                                                _rollingEffect.SetOwner(_ArcherRoot);
                                                _rollingEffect.SetAnimationSpeed(_ArcherRoot._AtkSpeed);

                                                _shootingEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill2_001a_002_lv" + _effectLevel), parent: _ArcherRoot.transform);
                                                _shootingEffect.SetOwner(_ArcherRoot);
                                                _shootingEffect.SetAnimationSpeed(_ArcherRoot._AtkSpeed);
                                            }
                                            break;
                                        case "001B":
                                            {
                                                // Builds the projectile's buff data from the skill's
                                                // buffs, with damage values filled in before the
                                                // projectile gets them.
                                                Proj.EffectProjectileInfo projInfo = GameUtil.GetDefaultEffectProjectileInfo(_ArcherRoot, _BuffEvents);
                                                SetDamageValue(projInfo._Buffs);    // BuffEvent객체 가져와서 damageTableIndex에 매칭되는 데미지테이블 엔트리에 대한 공격계산 수행
                                                List<BuffEvent> targetBuffEvents = new List<BuffEvent>();
                                                BuffEvent steppedBuffEvt = null;
                                                // Scans the list from the end and keeps the buff
                                                // with this code, which later decides whether the
                                                // spawn point is snapped to the NavMesh.
                                                for (int i = projInfo._Buffs.Count - 1; i >= 0; --i)
                                                {
                                                    int buffCode = projInfo._Buffs[i]._BuffCode;
                                                    if (buffCode == 330130003)
                                                    {
                                                        steppedBuffEvt = projInfo._Buffs[i];
                                                        continue;
                                                    }
                                                }

                                                // Each ground gets its own state machine: ready in
                                                // CommonStart, periodic damage in CommonMove,
                                                // fade-out in CommonEnd.
                                                StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
                                                stateMachine.SetGlobalState(new EffectProjectileGlobalState());
                                                stateMachine.AddState(Constants.ObjectState.CommonStart, new EffectProjectileReadyState());
                                                stateMachine.AddState(Constants.ObjectState.CommonMove, new DecayArrowGroundPlayState());
                                                stateMachine.AddState(Constants.ObjectState.CommonEnd, new DecayArrowGroundFinishState());

                                                // 초기생성위치
                                                Vector3 startPosition = _ArcherRoot.transform.position + _ArcherRoot.transform.forward * _distance;
                                                NavMeshHit hit;
                                                // With the marked buff present, the start point
                                                // snaps to the nearest NavMesh point within 0.030.
                                                // It is then raised by 0.001 on y, so a hit at y 0.2
                                                // becomes 0.201; without a hit the unsnapped point
                                                // is used.
                                                if (steppedBuffEvt != null && NavMesh.SamplePosition(startPosition, out hit, 0.030f, NavMesh.AllAreas))
                                                {
                                                    startPosition = hit.position - new Vector3(0, -0.001f, 0);
                                                }

                                                _decayGround = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_ownerRoot.GetEffectPathKey("skill2_001b_lv" + _effectLevel), null, startPosition, projInfo, stateMachine);
                                                // The ground faces the owner's direction, and the
                                                // explosion later uses this facing.
                                                _decayGround.transform.forward = _ownerRoot.transform.forward;

                                                // The detonation timer starts at the ground's life
                                                // value, so an untouched ground explodes when its
                                                // life would end.
                                                _checkTick = _decayGround._LifeValue;
                                                _isExplosionCheck = true;

                                                // Looks for targets of targetBuffEvents around the
                                                // spawn point and applies those buffs to them.
                                                List<ObjectBase> damageTargets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(targetBuffEvents, startPosition);
                                                SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvents(damageTargets, targetBuffEvents);

                                                ret = true;
                                            }
                                            break;
                                    }
                                }
                                break;
                            case AnimationEventType.PlaySound:
                                break;
                        }
                    }
                    break;
            }
        }

        if (ret == false)
            return base.OnMessage(senderObj, evt);

        return ret;
    }

    // 저주 화살통 프로젝타일
    public class DecayArrowGroundPlayState : BaseProjectileState
    {
        /// <summary>
        /// Counts down to the next damage tick; it starts at 0, so the first Update in this state
        /// ticks at once.
        /// </summary>
        protected float _curTick;
        protected EffectProjectile _effectProjectile;
        protected ParticleSystem[] _particleSystems;
        /// <summary>
        /// A per-state copy of the projectile's life value, counted down in Update.
        /// </summary>
        protected float _lifeTime;

        /// <summary>
        /// Leaves the owner unset; SetOwner must run before Enter, which uses _effectProjectile and
        /// _particleSystems.
        /// </summary>
        public DecayArrowGroundPlayState()
        {

        }

        public DecayArrowGroundPlayState(Projectile owner)
            : base(owner)
        {
            _effectProjectile = _owner as EffectProjectile;
            // Particle systems are collected once per owner, and Enter and IsAlive reuse the
            // array.
            _particleSystems = _effectProjectile.GetComponentsInChildren<ParticleSystem>();
        }

        public override void SetOwner(Projectile owner)
        {
            base.SetOwner(owner);

            _effectProjectile = _owner as EffectProjectile;
            _particleSystems = _effectProjectile.GetComponentsInChildren<ParticleSystem>();
        }

        public override void Enter()
        {
            base.Enter();

            // Sets the scale back to one; the finish state shrinks the owner to zero when its
            // particles die.
            _effectProjectile.transform.localScale = Vector3.one;

            _lifeTime = _owner._LifeValue;

            for (int i = 0; i < _particleSystems.Length; ++i)
            {
                // The particles loop for as long as the ground lasts; the finish state turns
                // looping off.
                _particleSystems[i].loop = true;
            }

            // 값을 키우면 파티클의 크기가 한도에 도달하는 문제가 있다.
            for (int i = 0; i < _particleSystems.Length; ++i)
            {
                if (_particleSystems[i].name == "bubble00")
                {
                    _particleSystems[i].transform.localScale = Vector3.one * 100f;
                }
            }

            // 값을 올리면 버블 파티클이 한도에 도달하는 문제가 있다.
            for (int i = 0; i < _particleSystems.Length; ++i)
            {
                if (_particleSystems[i].name == "poison_ground01")
                {
                    _particleSystems[i].transform.localScale = Vector3.one * 0.01f;
                }
            }
        }

        public override void Update()
        {
            // The ground ends at once if the one who shot it has died.
            if (_owner._ShootingOwner != null && _owner._ShootingOwner._IsDie == true)
            {
                _effectProjectile.ChangeState(Constants.ObjectState.CommonEnd);
                return;
            }

            _lifeTime -= Time.deltaTime;

            // For example, with a life of 3 s and _atkTick 0.5, ticks fire at about 0, 0.5, 1.0 …
            // 2.5 s, then the state changes to CommonEnd.
            if (_lifeTime <= 0)
            {
                _effectProjectile.ChangeState(Constants.ObjectState.CommonEnd);
            }
            else
            {
                if (_curTick > 0)
                {
                    _curTick -= Time.deltaTime;
                }

                if (_curTick <= 0)
                {
                    _curTick = _atkTick;
                    // Damage is requested through an Attack event sent to the projectile; this
                    // state's OnMessage handles Attack by applying the buffs.
                    _effectProjectile.OnMessage(_effectProjectile, new AnimationEvent(string.Empty, AnimationEventType.Attack));
                }
            }
        }

        /// <summary>
        /// True if any child particle system is still alive; an empty array gives false.
        /// </summary>
        protected bool IsAlive()
        {
            bool result = false;

            for (int i = 0; i < _particleSystems.Length; ++i)
            {
                if (_particleSystems[i].IsAlive())
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        // 메세지 받는 입구
        public override bool OnMessage(object senderObj, BaseEvent evt)
        {
            bool ret = false;

            if (evt != null)
            {
                switch (evt._commonEventType)
                {
                    case CommonEventType.AnimationEvent:
                        {
                            AnimationEvent animationEvt = evt as AnimationEvent;
                            switch (animationEvt._AniEventType)
                            {
                                case AnimationEventType.Attack:
                                    // Each tick applies a fresh clone of the projectile's buffs,
                                    // with no position or direction given.
                                    List<BuffEvent> defaultBuffEvents = GameUtil.CloneBuffList(_effectProjectile._Buffs);
                                    SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(defaultBuffEvents, null, null);

                                    ret = true;
                                    break;
                            }
                        }
                        break;
                }
            }

            if (ret == false)
                return base.OnMessage(senderObj, evt);

            return ret;
        }
    }

    // 저주 화살통 프로젝타일
    public class DecayArrowGroundFinishState : BaseProjectileState
    {
        protected EffectProjectile _effectProjectile;
        protected ParticleSystem[] _particleSystems;

        public DecayArrowGroundFinishState()
        {

        }

        public DecayArrowGroundFinishState(Projectile owner)
            : base(owner)
        {
            _effectProjectile = _owner as EffectProjectile;
            _particleSystems = _effectProjectile.GetComponentsInChildren<ParticleSystem>();
        }

        public override void SetOwner(Projectile owner)
        {
            base.SetOwner(owner);

            _effectProjectile = _owner as EffectProjectile;
            _particleSystems = _effectProjectile.GetComponentsInChildren<ParticleSystem>();
        }

        public override void Enter()
        {
            // Turning looping off lets each particle system end after its current cycle.
            for (int i = 0; i < _particleSystems.Length; ++i)
            {
                _particleSystems[i].loop = false;
            }
        }

        public override void Update()
        {
            // With no particle systems at all, IsAlive is false and the projectile finishes on the
            // first Update.
            if (IsAlive() == false)
            {
                // 파티클 전용 오브젝트에서 파티클이 종료되면 사이즈를 0으로 줄여서 시각적으로 보이지 않도록 조치한다. 
                _owner.transform.localScale = new Vector3(0, 0, 0);
                _owner.SetFinished(true);
            }
        }

        protected bool IsAlive()
        {
            bool result = false;

            for (int i = 0; i < _particleSystems.Length; ++i)
            {
                if (_particleSystems[i].IsAlive())
                {
                    result = true;
                    break;
                }
            }

            return result;
        }
    }

}
