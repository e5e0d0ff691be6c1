/*
 * Runs two assassin skills. The first throws eight blades outward in a ring; they hover, then fly
 * back to the caster, damaging foes on both legs. Its state moves in a fixed order. Enter on the
 * first press spends MP and starts the animation, the SpawnEffect animation event spawns the
 * blades, and Leave opens a combo window that ManualUpdate counts down. A second press inside that
 * window recalls the blades early. All blades of one cast share one list of damaged foe codes, so
 * a foe struck again by any blade takes half damage. The second skill hits all foes in range at
 * its animation event and plays hit feedback only when a foe alive before the strike was hit.
 */
using System.Collections.Generic;
using UnityEngine;

/* -------------------------------------------------------------------------- */

public class HandofDespairSkill : AssassinSkillBase
{
    /// <summary>
    /// Built by the first Enter and shared by every blade of the cast. Leave also reads it to size
    /// the combo window, and ResetCheck sets it to null.
    /// </summary>
    private Proj.ProjectileInfo _projInfo;
    /// <summary>
    /// 0 when idle, 1 after the first press (blades out), and 2 after the recall press. It is reset
    /// to 0 by ResetCheck.
    /// </summary>
    private int _curComboCount;
    /// <summary>
    /// Seconds left in which a second press counts as the recall. It is only counted down while
    /// _isCheckCombo is set.
    /// </summary>
    private float _allowNextComboTime;
    private bool _isCheckCombo;
    /// <summary>
    /// Tracks whether the highlight is on, so SetHighLightEffect runs once per window rather than
    /// every frame.
    /// </summary>
    private bool _isHighLight;

    // Maximum number of combos
    private static readonly int _MAX_COMBO = 2;

    // Shared projectile list
    private List<Projectile> _projList = new List<Projectile>();

    // Shared target list
    private List<int> _targetsList = new List<int>();

    public HandofDespairSkill()
    {
        _AnimationFileName = "skill03_001";
    }

    /// <summary>
    /// Registers combat asset codes for the current effect level, two per level. Levels outside 1
    /// to 4 register nothing.
    /// </summary>
    public override void PrepareAssets()
    {
        switch (_effectLevel)
        {
            case 1:
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570119);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570120);
                break;
            case 2:
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570130);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570120);
                break;
            case 3:
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570140);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570120);
                break;
            case 4:
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570151);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570152);
                break;
        }
    }

    /// <summary>
    /// Spawns the trail and blade particles under the no-delete cache tag and deletes each one at
    /// once, so their assets are loaded before the skill is first cast.
    /// </summary>
    public override void PreLoadEffects()
    {
        ParticleManager pm = SingletonGameObjectBase<ParticleManager>.Instance;
        SimpleParticle p;

        p = pm.CreateParticle(_AssassinRoot.GetEffectPathKey(GetEffectKeyName("skill03_trail")),
            "AssetBundleCacheNoDelete", null, null, null, null);
        if (p != null) pm.DeleteParticle(p.GetHashCode(), 0f);

        p = pm.CreateParticle(_AssassinRoot.GetEffectPathKey(GetEffectKeyName("skill03_proj")),
            "AssetBundleCacheNoDelete", null, null, null, null);
        if (p != null) pm.DeleteParticle(p.GetHashCode(), 0f);
    }

    /// <summary>
    /// Ends the combo: it clears all combo state, drops the redirect claim set in Enter, and sends
    /// each blade still in the list a recall message.
    /// </summary>
    private void ResetCheck()
    {
        _curComboCount = 0;
        _allowNextComboTime = 0f;
        _isCheckCombo = false;
        _isHighLight = false;

        // Undoes the claim Enter set by writing _MyCode; 0 means no skill holds it.
        SingletonBase<GameInfo>.Instance._IgnoreRedirectAction = 0;

        _projInfo = null;

        if (_projList != null && _projList.Count > 0)
        {
            for (int i = 0; i < _projList.Count; i++)
            {
                _projList[i].OnMessage(null, new InputActionEvnet(0));
            }
        }

        // Only the hero's skill gets cool time and the highlight update here.
        if (_ownerRoot.IsHero())
        {
            SetCoolTime(1f);
            SetHighLightEffect(_isHighLight);
        }
    }

    /// <summary>
    /// While the combo window is open, the hero may press again even if the base checks (such as MP
    /// or cool time) would refuse.
    /// </summary>
    public override bool IsUseAble()
    {
        if (_ownerRoot.IsHero())
        {
            if (_curComboCount > 0 && _allowNextComboTime > 0f)
                return true;
        }
        return base.IsUseAble();
    }

    /// <summary>
    /// On the first press (count 0 to 1) it runs the full cast. On the second press (1 to 2) it
    /// only recalls the blades and returns, with no MP cost and no new animation.
    /// </summary>
    public override void Enter()
    {
        // The critical check runs once per cast, not again on the recall press.
        if (_curComboCount == 0)
        {
            GameUtil.CheckUserSKillCritical(_ownerRoot, _MyCode, 1);
        }

        _curComboCount++;
        _allowNextComboTime = 0f;
        _isCheckCombo = false;

        // Second press: every blade is told to head home. ManualUpdate then sees the count at
        // _MAX_COMBO and leaves the state.
        if (_curComboCount > 1)
        {
            for (int i = 0; i < _projList.Count; i++)
            {
                _projList[i].OnMessage(null, new InputActionEvnet(0));
            }
            return;
        }

        AddMp(-_NeedMp);

        // A new cast starts with an empty shared hit list, so the half-damage rule only spans the
        // blades of this cast.
        _targetsList.Clear();

        SingletonBase<GameInfo>.Instance._IgnoreRedirectAction = _MyCode;

        SetProjectileInfo();

        _ownerRoot.MoveInputProcess(null);
        _ownerRoot._MoveController.Stop();

        _SkillPlayTime = _ownerRoot._AnimationController.GetClipPlayTime(_AnimationFileName);
        float playTime = _ownerRoot._AnimationController.Play(_AnimationFileName, _AssassinRoot._AtkSpeed,
            WrapMode.Once, false);
        // Opens the next-state input check a quarter second either side of the clip end; for
        // example, playTime 1.2 gives 0.95 to 1.45.
        StartInputCheckForNextState(playTime - 0.25f, playTime + 0.25f);

        float unbeatable = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode, "unbeatable");
        // The invincible time shrinks with attack speed above 1; for example, 0.6 at speed 1.5
        // gives 0.4. At speed 1 or below it stays unchanged.
        if (unbeatable > 0f)
        {
            float atkSpeed = _AssassinRoot._AtkSpeed;
            if (atkSpeed > 1f)
                unbeatable /= atkSpeed;

            _AssassinRoot.SetInvincible(unbeatable);
        }

        _AssassinRoot.SetSuperArmor(true);

        // -1 means the original priority is not yet saved, so it is stored only once before being
        // replaced with 35.
        if (_orgAvoidancePriority == -1)
        {
            _DefaultAvoidancePriority = 35;
            _orgAvoidancePriority = _AssassinRoot._NavAgentController._Agent.avoidancePriority;
            _AssassinRoot._NavAgentController._Agent.avoidancePriority = _DefaultAvoidancePriority;
        }

        SingletonGameObjectBase<InputController>.Instance.StartInputAllowCheck(
            _SkillPlayTime - _AssassinRoot._beforeComboAllowTime,
            _SkillPlayTime + _AssassinRoot._afterComboAllowTime);
    }

    /// <summary>
    /// Builds the damage values and the projectile info from this skill's buffs. HitType.Once makes
    /// each blade damage a foe only once per leg.
    /// </summary>
    protected void SetProjectileInfo()
    {
        List<BuffEvent> buffs = GameUtil.GetBuffs(_MyCode, _AssassinRoot, null);

        SetDamageValue(buffs, 1f);

        _projInfo = GameUtil.GetDefaultProjectileInfo(_AssassinRoot, buffs);
        _projInfo._HitType = Proj.HitType.Once;

        // A LifeCount of at least 1 makes the blades hover for at least that long. It also keeps
        // the combo window Leave computes above zero.
        if (_projInfo._LifeCount <= 0)
        {
            _projInfo._LifeCount = 1;
        }
    }

    /// <summary>
    /// Spawns eight blades at the caster, each with its own state machine (ready, move, finish).
    /// Every blade's move state gets the trail key and the same shared target list.
    /// </summary>
    protected void CreateProjectile(int effectKey)
    {
        Vector3 ownerPos = _AssassinRoot.transform.position;
        float ownerRotY = _AssassinRoot.transform.rotation.eulerAngles.y;

        int projectileCount = 8;

        // The list holds only this cast's blades. Blades from an earlier cast that are
        // still flying no longer get recall messages.
        _projList.Clear();

        for (int i = 0; i < projectileCount; i++)
        {
            // Directions are spaced 2π/8 apart and offset by the owner's Y rotation value. With an
            // offset of 0, i=0 gives (1,0,0) and i=2 gives (0,0,1).
            float moveX = Mathf.Cos((2f * Mathf.PI / projectileCount) * i + ownerRotY);
            float moveZ = Mathf.Sin((2f * Mathf.PI / projectileCount) * i + ownerRotY);

            // The direction is written into the shared info before each CreateProjectile call, so
            // each blade is created with its own ring direction.
            _projInfo._MoveDirection = new Vector3(moveX, 0f, moveZ);

            StateMachine<Constants.ObjectState, object> sm = new StateMachine<Constants.ObjectState, object>();

            ProjectileReadyState readyState = new ProjectileReadyState();
            HandofDespairMoveState moveState = new HandofDespairMoveState();
            ProjectileFinishState finishState = new ProjectileFinishState();

            moveState.SetMoveParticle(_AssassinRoot.GetEffectPathKey(GetEffectKeyName("skill03_trail")));
            moveState.SetTargetsList(_targetsList);

            sm.AddState(Constants.ObjectState.CommonStart, readyState);
            sm.AddState(Constants.ObjectState.CommonMove, moveState);
            sm.AddState(Constants.ObjectState.CommonEnd, finishState);

            Projectile proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(
                effectKey, "AssetBundleCacheNoDelete", ownerPos, _projInfo, sm, null, true, 0);

            proj.transform.position = ownerPos;
            proj.transform.parent = SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform;
            // Turns the blade to face its flight direction, since its parent is the effect manager
            // rather than the caster.
            proj.transform.LookAt(proj.transform.position + _projInfo._MoveDirection);

            _projList.Add(proj);
        }
    }

    /// <summary>
    /// Handles only SpawnEffect animation events here and passes everything else to the base.
    /// </summary>
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool result = false;

        if (evt != null)
        {
            switch (evt._commonEventType)
            {
                case CommonEventType.AnimationEvent:
                    AnimationEvent ae = evt as AnimationEvent;
                    switch (ae._AniEventType)
                    {
                        case AnimationEventType.SpawnEffect:
                            // Blades spawn only on the first press. On the recall press the event
                            // is still marked handled, so the base never receives it.
                            if (_curComboCount == 1)
                                CreateProjectile(_AssassinRoot.GetEffectPathKey(GetEffectKeyName("skill03_proj")));
                            result = true;
                            break;
                    }
                    break;
            }
        }

        if (!result)
            return base.OnMessage(senderObj, evt);

        return result;
    }

    /// <summary>
    /// Ends the combo when the recall press was used or the owner died; otherwise it opens the
    /// window for a second press.
    /// </summary>
    public override void Leave()
    {
        base.Leave();

        if (_curComboCount >= _MAX_COMBO || _ownerRoot._IsDie)
        {
            ResetCheck();
        }
        else
        {
            // The window is LifeCount seconds plus LifeValue/Velocity seconds at base speed. For
            // example, LifeCount 1, LifeValue 6 and Velocity 12 give 1 + 0.5 = 1.5 seconds.
            _allowNextComboTime = _projInfo._LifeCount + _projInfo._LifeValue / _projInfo._Velocity;
            _isCheckCombo = true;
        }
    }

    public override void ManualUpdate()
    {
        // After the recall press the state is left right away; that Leave sees the count at
        // maximum and resets.
        if (_curComboCount >= _MAX_COMBO)
        {
            ChangeNextState();
        }

        if (false == _isCheckCombo)
            return;

        if (_ownerRoot.IsHero())
        {
            if (false == _isHighLight)
            {
                _isHighLight = true;
                SetHighLightEffect(_isHighLight);
            }
        }

        // When the window runs out with no second press, ResetCheck recalls the blades itself.
        _allowNextComboTime -= Time.deltaTime;

        if (_allowNextComboTime <= 0f)
            ResetCheck();
    }

    /// <summary>
    /// Drives one blade through three steps: it flies out until its distance budget is spent,
    /// hovers for LifeCount seconds, then chases the shooter until it reaches them. Along the way
    /// it checks for hits on each attack tick.
    /// </summary>
    public class HandofDespairMoveState : BaseProjectileState
    {
        public HandofDespairMoveState() { }
        public HandofDespairMoveState(Projectile owner) : base(owner) { }

        public enum eStep
        {
            eShoot,
            eStay,
            eReturn,
        }

        private eStep _skillStep;

        private SimpleParticle _moveParticle;
        private OBTARIX.Audio _moveSound;

        private int _moveParticlePathKey;

        private List<int> _targetsList;

        private float _fStayTime;

        /// <summary>
        /// Indexed by (int)_skillStep, so the order of eStep must match: it gives a strong speed
        /// build-up when shooting, none while hovering, and a milder one when returning.
        /// </summary>
        private static float[] _AccelerationVelocity = new float[] { 3.0f, 0f, 0.8f };

        private float _fTrailDisAppearTime;

        private float _MoveAcceleration;

        private bool _isLifeEnd;

        /// <summary>
        /// Switches to the return step from any step. ChangeStep ignores the call if the blade is
        /// already returning.
        /// </summary>
        public void SetInputReturn()
        {
            ChangeStep(eStep.eReturn);
        }

        public void SetMoveParticle(int pathKey)
        {
            _moveParticlePathKey = pathKey;
        }

        public void SetTargetsList(List<int> targetsList)
        {
            _targetsList = targetsList;
        }

        public override void Enter()
        {
            base.Enter();

            // The hover time in the stay step is the projectile's LifeCount.
            _fStayTime = _owner._LifeCount;
            // The trail is hidden 0.1 seconds into the hover.
            _fTrailDisAppearTime = 0.1f;

            _skillStep = eStep.eShoot;

            _isLifeEnd = false;

            if (_moveParticlePathKey > 0)
            {
                _moveParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(
                    _moveParticlePathKey, "AssetBundleCacheNoDelete", null, null, null, null);

                if (_moveParticle != null)
                {
                    _moveParticle.transform.position = _owner.transform.position;
                    _moveParticle.transform.parent = _owner.gameObject.transform;
                    _moveParticle.transform.LookAt(_owner.transform.position + _owner._MoveDirection);
                }
            }

            // The looping move sound is started only when none is held; Leave stops it and clears
            // the field.
            if (_moveSound == null)
            {
                _moveSound = SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(458064, 1f, true, OBTARIX.Audio.MagnifyType.None);
            }
        }

        /// <summary>
        /// Each frame, a blade ends at once if its shooter is a dead actor flagged by either mask.
        /// Otherwise it advances its step and runs an attack check whenever its tick timer expires.
        /// </summary>
        public override void Update()
        {
            if (_owner._ShootingOwner != null)
            {
                Actor actor = _owner._ShootingOwner as Actor;
                if (actor != null)
                {
                    const int MONSTER = 32;
                    const int HERO = 64;

                    // Shooters that are not flagged by either mask never end the blade here, even
                    // when dead.
                    if (GameUtil.IsMarked((int)actor._ExistType, MONSTER) ||
                        GameUtil.IsMarked((int)actor._ExistType, HERO))
                    {
                        if (actor._IsDie)
                        {
                            _owner.ChangeState(Constants.ObjectState.CommonEnd, true);
                            return;
                        }
                    }
                }
            }

            StepProcess();

            if (_isLifeEnd)
            {
                _owner.ChangeState(Constants.ObjectState.CommonEnd, true);
            }

            if (_owner._CurAttackTickTime > 0f)
                _owner._CurAttackTickTime -= Time.deltaTime;

            // When the timer expires it is refilled from _AttackTickTime. At 0, a check runs every
            // frame.
            if (_owner._CurAttackTickTime <= 0f)
            {
                if (CheckAttackProcess())
                {
                    CollisionEffect(_owner._AttackEffectPathKey);
                }

                _owner._CurAttackTickTime = _owner._AttackTickTime;
            }
        }

        /// <summary>
        /// Every real step change restarts the speed build-up from zero; asking for the current
        /// step does nothing.
        /// </summary>
        private void ChangeStep(eStep changeStep)
        {
            if (_skillStep == changeStep) return;

            if (changeStep == eStep.eReturn)
            {
                // Clearing the hit record lets a HitType.Once blade strike the same foes again on
                // its way back. Those foes are still in the shared _targetsList, so the return hit
                // is halved.
                _owner._AttackActorSeqs.Clear();

                if (_moveParticle != null)
                {
                    // The trail was hidden during the hover, so it is shown again for the flight
                    // back.
                    _moveParticle.gameObject.SetActive(true);
                }
            }

            _skillStep = changeStep;
            _MoveAcceleration = 0f;
        }

        private void StepProcess()
        {
            switch (_skillStep)
            {
                case eStep.eShoot:
                    Move();
                    // LifeValue is a distance budget spent by ground-plane travel only. The switch
                    // to hovering happens on the first frame after it reaches zero or below.
                    if (_owner._LifeValue > 0f)
                    {
                        Vector3 pos1 = _owner.transform.position;
                        pos1.y = 0f;
                        Vector3 pos2 = _owner._PrevPosition;
                        pos2.y = 0f;
                        _owner._LifeValue -= Vector3.Distance(pos1, pos2);
                    }
                    else
                    {
                        ChangeStep(eStep.eStay);
                    }
                    break;

                case eStep.eStay:
                    // Counts down the hover time; once it falls below zero the blade starts back.
                    if (_fStayTime >= 0f)
                    {
                        _fStayTime -= Time.deltaTime;

                        if (_fTrailDisAppearTime >= 0f)
                        {
                            _fTrailDisAppearTime -= Time.deltaTime;

                            if (_fTrailDisAppearTime <= 0f)
                            {
                                if (_moveParticle != null && _moveParticle.isActiveAndEnabled)
                                {
                                    _moveParticle.gameObject.SetActive(false);
                                }
                            }
                        }
                    }
                    else
                    {
                        ChangeStep(eStep.eReturn);
                    }
                    break;

                case eStep.eReturn:
                    // The direction is re-aimed at the shooter every frame, so the blade follows a
                    // moving caster.
                    _owner.SetMoveDirection(_owner._ShootingOwner.transform.position - _owner.transform.position);

                    if (_moveParticle != null)
                    {
                        _moveParticle.transform.LookAt(_owner.transform.position + _owner._MoveDirection);
                    }

                    float distToOwner = Vector3.Distance(_owner.transform.position, _owner._ShootingOwner.transform.position);

                    Move();

                    // The blade counts as returned within 0.01 units, or when the frame's step
                    // covers the remaining distance to the caster.
                    if (Vector3.Distance(_owner.transform.position, _owner._PrevPosition) >= distToOwner ||
                        Vector3.Distance(_owner.transform.position, _owner._ShootingOwner.transform.position) <= 0.01f)
                    {
                        _isLifeEnd = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// The speed is Velocity plus a build-up that grows by Velocity × dt × the step factor each
        /// frame. For example, Velocity 10, dt 0.1 and factor 3 give speeds of 13 and then 16 on
        /// the first two frames.
        /// </summary>
        private void Move()
        {
            _owner._PrevPosition = _owner.transform.position;

            _MoveAcceleration += _owner._Velocity * Time.deltaTime * _AccelerationVelocity[(int)_skillStep];

            _owner.transform.position += _owner._MoveDirection.normalized *
                                          (_owner._Velocity + _MoveAcceleration) * Time.deltaTime;

            if (_skillStep == eStep.eReturn && _moveParticle != null)
            {
                _moveParticle.transform.position += _owner._MoveDirection.normalized *
                                      (_owner._Velocity + _MoveAcceleration) * Time.deltaTime;
            }

            float dist = Vector3.Distance(_owner._PrevPosition, _owner.transform.position);
            _owner.AddTotalMoveLength(dist);
        }

        /// <summary>
        /// Frames with no elapsed time (for example while paused) never damage anything.
        /// </summary>
        private bool CheckAttackProcess()
        {
            if (Time.deltaTime <= 0f) return false;

            return CrashProcess();
        }

        private bool CrashProcess()
        {
            List<BuffEvent> buffs = GameUtil.CloneBuffList(_owner._Buffs);
            List<ObjectBase> targets = SearchTarget(buffs);

            return Crash(buffs, targets);
        }

        /// <summary>
        /// Searches at the blade's ground position but at the shooter's height. A frame step longer
        /// than the widest buff scope is filled with extra searches, so fast blades do not skip
        /// over foes.
        /// </summary>
        private List<ObjectBase> SearchTarget(List<BuffEvent> tempBuffs)
        {
            float spawnHeight = _owner._SpawnHeight;

            if (_owner._ShootingOwner != null)
            {
                spawnHeight = _owner._ShootingOwner.transform.position.y;
            }

            List<ObjectBase> allTargets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(
                tempBuffs,
                new Vector3(_owner.transform.position.x, spawnHeight, _owner.transform.position.z),
                _owner._MoveDirection.normalized);

            float maxBuffScope = 0f;
            for (int i = 0; i < tempBuffs.Count; i++)
            {
                if (tempBuffs[i]._BuffScope > maxBuffScope)
                {
                    maxBuffScope = tempBuffs[i]._BuffScope;
                }
            }

            float moveRange = Vector3.Distance(_owner.transform.position, _owner._PrevPosition);
            // Samples are taken backward along the flight line at each scope interval. For
            // example, scope 2 and a step of 5 add searches at 2 and 4 behind the blade; 6 exceeds
            // 5, which ends the loop.
            if (maxBuffScope > 0f && moveRange > maxBuffScope)
            {
                float remainMoveRange = 0f;
                while (true)
                {
                    remainMoveRange += maxBuffScope;

                    if (remainMoveRange > moveRange) break;

                    Vector3 extraPos = new Vector3(
                        _owner.transform.position.x,
                        spawnHeight,
                        _owner.transform.position.z) -
                        new Vector3(_owner._MoveDirection.normalized.x, 0f, _owner._MoveDirection.normalized.z) * remainMoveRange;

                    List<ObjectBase> extraTargets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(
                        tempBuffs, extraPos, _owner._MoveDirection.normalized);

                    for (int i = 0; i < extraTargets.Count; i++)
                    {
                        if (false == allTargets.Contains(extraTargets[i]))
                        {
                            allTargets.Add(extraTargets[i]);
                        }
                    }
                }
            }

            List<ObjectBase> hitTargets = new List<ObjectBase>();
            for (int i = 0; i < allTargets.Count; i++)
            {
                // With HitType.Once, foes this blade already hit on the current leg are skipped;
                // every foe that gets through is recorded.
                if (_owner._HitType == Proj.HitType.Once && _owner.IsExistAttackedActor(allTargets[i]._UniqueCode))
                    continue;

                _owner._AttackActorSeqs.Add(allTargets[i]._UniqueCode);
                hitTargets.Add(allTargets[i]);
            }

            return hitTargets;
        }

        /// <summary>
        /// Applies each of the blade's buffs to the hit foes and returns true when there were foes
        /// and at least one buff. Damage buffs use the shared list to halve repeat hits; other
        /// buffs go to all hit foes unchanged.
        /// </summary>
        private bool Crash(List<BuffEvent> tempBuffs, List<ObjectBase> targets)
        {
            if (targets == null || targets.Count <= 0) return false;

            if (tempBuffs.Count > 0)
            {
                for (int i = 0; i < tempBuffs.Count; i++)
                {
                    if (Buff.IsDamageBuff(tempBuffs[i]._BuffCode))
                    {
                        List<ObjectBase> firstHitTargets = new List<ObjectBase>();
                        List<ObjectBase> repeatHitTargets = new List<ObjectBase>();

                        // Split the hit foes by whether any blade of this cast has already damaged
                        // them. _targetsList is shared by all eight blades, so a foe
                        // touched by one blade and then another lands in repeatHitTargets.
                        for (int j = 0; j < targets.Count; j++)
                        {
                            // The list is updated inside the buff loop, so with more than one
                            // damage buff, foes recorded by the first one count as repeat hits for
                            // the next.
                            if (false == _targetsList.Contains(targets[j]._UniqueCode))
                            {
                                _targetsList.Add(targets[j]._UniqueCode);
                                firstHitTargets.Add(targets[j]);
                            }
                            else
                            {
                                repeatHitTargets.Add(targets[j]);
                            }
                        }

                        SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvent(firstHitTargets, tempBuffs[i]);

                        if (repeatHitTargets.Count > 0)
                        {
                            // The buff is cloned before halving, so the shared event in tempBuffs
                            // keeps full values for the later loop steps and for firstHitTargets.
                            BuffEvent be = tempBuffs[i].Clone();
                            DamageEvent de = be as DamageEvent;
                            if (de != null)
                            {
                                // A repeat hit halves all three values; for example, a BuffValue
                                // of 100 becomes 50 and a NormalAtkMin of 20 becomes 10.
                                de._BuffValue *= 0.5f;
                                de._NormalAtkMin *= 0.5f;
                                de._NormalAtkMax *= 0.5f;
                            }

                            SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvent(repeatHitTargets, be);
                        }
                    }
                    else
                    {
                        SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvent(targets, tempBuffs[i]);
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Loads the prefab first only to see whether it is a particle. A particle is spawned at
        /// the blade's position and rotation; anything else becomes an effect moved under the
        /// effect manager and destroyed after 1 second.
        /// </summary>
        private void CollisionEffect(int pathKey)
        {
            if (0 < pathKey)
            {
                GameObject go = SingletonGameObjectBase<ResourceManager>.Instance
                    .LoadResource(pathKey, "AssetBundleNoCache", false) as GameObject;

                if (go != null)
                {
                    if (go.GetComponent<SimpleParticle>() != null)
                    {
                        SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(
                            pathKey, "AssetBundleCacheAutoDelete", _owner.transform.position, _owner.transform.rotation, null, null);
                    }
                    else
                    {
                        SimpleEffect obj = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
                            pathKey, "AssetBundleCacheAutoDelete", _owner.transform, null);
                        if (obj != null)
                        {
                            obj.SetParent(SingletonGameObjectBase<EffectManager>.Instance.transform);
                            obj.SelfDestroy(1.0f);
                        }
                    }
                }
            }
        }

        public override void Leave()
        {
            base.Leave();

            // The trail key is cleared, so a later Enter creates no trail unless SetMoveParticle
            // is called again.
            _moveParticlePathKey = 0;
            _MoveAcceleration = 0f;
            _isLifeEnd = false;

            if (_moveParticle != null)
            {
                _moveParticle.RealDestroy(0.1f);
                _moveParticle = null;
            }

            SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Stop(_moveSound);
            _moveSound = null;
        }

        /// <summary>
        /// Any event of type InputActionEvent sends the blade home; all other events go to the base
        /// state.
        /// </summary>
        public override bool OnMessage(object sender, BaseEvent evt)
        {
            bool result = false;

            if (evt != null)
            {
                switch (evt._commonEventType)
                {
                    case CommonEventType.InputActionEvent:
                        SetInputReturn();
                        result = true;
                        break;
                }
            }

            if (result == false)
                return base.OnMessage(sender, evt);

            return result;
        }
    }
}

/* -------------------------------------------------------------------------- */

public class MercilessIncursionSkill : AssassinSkillBase
{
    /// <summary>
    /// The effect spawned at the animation event. CleanEffect deletes it and clears this field.
    /// </summary>
    protected SimpleEffect _effect;

    public MercilessIncursionSkill()
    {
        _AnimationFileName = "skill04_001";
    }

    /// <summary>
    /// Registers one combat asset code for the current effect level; levels outside 1 to 4 register
    /// none.
    /// </summary>
    public override void PrepareAssets()
    {
        switch (_effectLevel)
        {
            case 1:
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570111);
                break;
            case 2:
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570131);
                break;
            case 3:
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570141);
                break;
            case 4:
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570153);
                break;
        }
    }

    /// <summary>
    /// Creates the skill's effect under the no-delete cache tag and deletes it at once, so the
    /// asset is loaded before the skill is first cast.
    /// </summary>
    public override void PreLoadEffects()
    {
        SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
            _AssassinRoot.GetEffectPathKey(GetEffectKeyName("skill04")), "AssetBundleCacheNoDelete", null, null, null, null);
        if (effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode(), 0f);
        }
    }

    protected override void CleanEffect()
    {
        if (_effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode(), 0f);
            _effect = null;
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool result = false;

        if (evt != null)
        {
            switch (evt._commonEventType)
            {
                case CommonEventType.AnimationEvent:
                    AnimationEvent ae = evt as AnimationEvent;
                    switch (ae._AniEventType)
                    {
                        // Deals the skill's buffs to every target the manager finds, then plays
                        // hit feedback only if a foe that was alive before the hit was among those
                        // struck.
                        case AnimationEventType.SpawnEffect:
                            _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
                                _AssassinRoot.GetEffectPathKey(GetEffectKeyName("skill04")),
                                "AssetBundleCacheNoDelete", _AssassinRoot.transform, null);

                            List<BuffEvent> buffs = GameUtil.GetBuffs(_MyCode, _AssassinRoot, null);
                            SetDamageValue(buffs, 1f);

                            List<ObjectBase> results = new List<ObjectBase>();
                            List<ObjectBase> dieTargets = new List<ObjectBase>();

                            dieTargets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(buffs, null, null);

                            // Keeps only foes already dead at search time, so kills made by this
                            // strike are not removed from the results below.
                            for (int i = dieTargets.Count - 1; i >= 0; i--)
                            {
                                if (dieTargets[i] == null || false == dieTargets[i]._IsDie)
                                {
                                    dieTargets.RemoveAt(i);
                                }
                            }

                            results = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs, null, null);

                            // Drops null results and foes that were already dead, leaving only
                            // foes struck while alive.
                            for (int i = results.Count - 1; i >= 0; i--)
                            {
                                if (results[i] == null || dieTargets.Contains(results[i]))
                                {
                                    results.RemoveAt(i);
                                }
                            }

                            if (results.Count > 0)
                            {
                                PlayHittingSense(true, false);
                            }

                            _AssassinRoot.isAttackInputUpdate = false;

                            result = true;
                            break;
                    }
                    break;
            }
        }

        if (!result)
            return base.OnMessage(senderObj, evt);

        return result;
    }
}
