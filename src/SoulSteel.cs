/*
 * Runs a three-hit wizard skill whose hits are chained through a short re-use window. Enter plays
 * the next hit's animation and hand effect, and spends mana and raises the mana shield only on the
 * first hit. Leave either ends the chain or opens a one-second window, which ManualUpdate counts
 * down while IsUseAble lets the skill be picked again. On each hit's Attack animation event,
 * OnMessage applies damage buffs, and SpawnHealBall sends a heal ball from each monster struck and
 * heals the wizard by a capped share of its max HP. The three nested states drive each heal ball:
 * a one-second rise, a straight flight toward its target, then the end state.
 */
using UnityEngine;
using System.Collections.Generic;
using Proj;
using OBTARIX;

public class SoulSteel : WizardSkillBase
{
    /// <summary>
    /// Number of hits started in the current chain, 0 when idle; Enter raises it before anything
    /// reads it, so a hit sees 1, 2 or 3.
    /// </summary>
    protected int _curComboCount = 0;
    /// <summary>
    /// Seconds left to start the next hit. Leave sets it to 1, Enter and ResetCheck zero it, and
    /// ManualUpdate counts it down.
    /// </summary>
    protected float _allowNextComboTime = 0f;
    /// <summary>
    /// True only between a Leave that keeps the chain open and the next Enter or reset; it gates
    /// the countdown in ManualUpdate.
    /// </summary>
    protected bool _isCheckCombo = false;

    /// <summary>
    /// Records whether the highlight is on, so ManualUpdate calls SetHighLightEffect only once per
    /// window.
    /// </summary>
    protected bool _isHighLight = false;

    public SoulSteel()
    {

        _AnimationFileName = "skill03";
        _SkillCodeCount = 3;
    }


    /// <summary>
    /// Hit count at which Leave closes the chain instead of opening another window.
    /// </summary>
    protected readonly static int _MAX_COMBO = 3;



    /// <summary>
    /// Registers the four shared combat assets for the current _effectLevel, then three that are
    /// used at every level; a level outside 1 to 4 registers only the last three.
    /// </summary>
    public override void PrepareAssets()
    {
        
        switch(_effectLevel)
        {
            case 1:
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(565909);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(565910);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(565911);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(565912);
                break;
            case 2:
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(566005);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(566006);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(566007);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(566008);
                break;
            case 3:
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(566105);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(566106);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(566107);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(566108);
                break;
            case 4:
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(566128);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(566129);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(566130);
                SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(566131);
                break;
        }

        SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(454016);
        SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(454017);
        SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(454018);
    }

    public override void PreLoadEffects()
    {
        // effect 임포트 후 한프레임 쉬는문제 해결
        List<SimpleEffect> tempEffect = new List<SimpleEffect>();
        // All five heal-ball effects are created before any is deleted, so five instances exist at
        // the same moment.
        for(int i = 0; i < 5; ++i)
        {
            tempEffect.Add(SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetSkillEffectPath("skill03_heal"), "AssetBundleCacheNoDelete"));
        }

        for(int i = tempEffect.Count - 1; i >= 0; --i)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(tempEffect[i].GetHashCode());
        }

        // Each hand effect that Enter uses is created and then deleted in turn; a null result is
        // skipped.
        SimpleEffect preLoadEffect = null;
        preLoadEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetSkillEffectPath("skill03_hand_1"), "AssetBundleCacheNoDelete");
        if(preLoadEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(preLoadEffect.GetHashCode());
        }
        preLoadEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetSkillEffectPath("skill03_hand_2"), "AssetBundleCacheNoDelete");
        if (preLoadEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(preLoadEffect.GetHashCode());
        }
        preLoadEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetSkillEffectPath("skill03_hand_3"), "AssetBundleCacheNoDelete");
        if (preLoadEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(preLoadEffect.GetHashCode());
        }
    }

    /// <summary>
    /// Ends the chain, so the next use is a first hit again. For the hero it also sets a one-second
    /// cooldown and turns the highlight off, so a hero that finishes the chain or lets the window
    /// lapse waits before restarting.
    /// </summary>
    protected void ResetCheck()
    {
        _curComboCount = 0;
        _allowNextComboTime = 0f;
        _isCheckCombo = false;
        _isHighLight = false;

        if(_ownerRoot.IsHero())
        {
            SetCoolTime(1f);
            SetHighLightEffect(_isHighLight);
        }
    }

    /// <summary>
    /// While a chain is open (at least one hit done and window time left), the hero may use the
    /// skill whatever the base check would return; other owners and all other cases defer to the
    /// base.
    /// </summary>
    public override bool IsUseAble()
    {
        if(_ownerRoot.IsHero())
        {
            if ((_curComboCount > 0) && (_allowNextComboTime > 0))
            {
                return true;
            }
        }
        return base.IsUseAble();
    }

    public override void Enter()
    {
        // 최초에만 크리티컬 판정
        if (_curComboCount == 0)
        {
            GameUtil.CheckUserSKillCritical(_ownerRoot, _MyCode, _SkillCodeCount);
        }

        // Counting the hit here means the animation key, the effect key and the later Attack event
        // all see this hit's number. Zeroing the window keeps IsUseAble off its chain shortcut
        // while this hit plays.
        _curComboCount += 1;
        _allowNextComboTime = 0f;
        _isCheckCombo = false;

        CleanEffect();
        // 초기화
        _ownerRoot.MoveInputProcess(null);
        _ownerRoot._MoveController.Stop();

        string animKey = _AnimationFileName;

        // Later hits use an animation key built from the file name, "_00" and the hit number, and
        // re-aim with UpdateTargetObject. Only the first hit uses the _001 key, spends _NeedMp,
        // activates the mana shield and resets the attack count.
        if (_curComboCount > 1)
        {
            animKey = GameUtil.MakeString(_AnimationFileName, "_00", _curComboCount);
            UpdateTargetObject();
        }
        else
        {
            animKey = GameUtil.MakeString(_AnimationFileName, "_001");

            AddMp(-_NeedMp);                    // 최초 사용시에만 마나 사용

            ActiveManaShield();                 // 보호막 사용
            ResetAttackCount();                
        }

        // The hand effect is chosen by hit number from the three that PreLoadEffects warms. It is
        // spawned at the wizard, then moved under the effect manager's transform, so it is no
        // longer a child of the wizard, and it plays at the wizard's attack speed.
        string effectKey = GameUtil.MakeString("skill03_hand_", _curComboCount);
        SimpleEffect skillEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetSkillEffectPath(effectKey), "AssetBundleCacheNoDelete", _wizardRoot.transform);
        skillEffect.transform.parent = SingletonGameObjectBase<EffectManager>.Instance.transform;
        skillEffect.SetOwner(_wizardRoot);
        skillEffect.SetAnimationSpeed(_wizardRoot._AtkSpeed);
        skillEffect.Play();

        // _SkillPlayTime is the clip's length, while Play returns the time remaining. The
        // next-state input check opens 0.25 s before that remaining time and closes 0.25 s after
        // it.
        _SkillPlayTime = _ownerRoot._AnimationController.GetClipPlayTime(animKey);
        float remainTime = _ownerRoot._AnimationController.Play(animKey, _wizardRoot._AtkSpeed, WrapMode.Once, false);
        StartInputCheckForNextState(remainTime - 0.25f, remainTime + 0.25f);

        _wizardRoot.SetSuperArmor(true);

        // -1 means the original avoidance priority has not been saved yet, so it is stored only
        // then and replaced by 35; a later hit does not overwrite the saved value with 35 while it
        // is still set.
        if (_orgAvoidancePriority == -1)
        {
            _DefaultAvoidancePriority = 35;
            _orgAvoidancePriority = _wizardRoot._NavAgentController._Agent.avoidancePriority;
            _wizardRoot._NavAgentController._Agent.avoidancePriority = _DefaultAvoidancePriority;
        }

        // The input controller's combo window runs from the wizard's before-allow time ahead of
        // the clip end to its after-allow time past it; e.g. a 1.2 s clip with 0.3 and 0.2 gives
        // 0.9 to 1.4.
        SingletonGameObjectBase<InputController>.Instance.StartInputAllowCheck(_SkillPlayTime - _wizardRoot._beforeComboAllowTime, _SkillPlayTime + _wizardRoot._afterComboAllowTime);
    }

    public override void Leave()
    {
        base.Leave();

        // The third hit or the owner's death ends the chain. Otherwise a one-second window opens,
        // in which ManualUpdate counts down and IsUseAble lets the hero start the next hit.
        if ((_curComboCount == _MAX_COMBO) || (_ownerRoot._IsDie))
        {
            ResetCheck();
        }
        else
        {
            _allowNextComboTime = 1f;
            _isCheckCombo = true;
        }
    }

    /// <summary>
    /// Each frame while a window is open, this lights the hero's highlight once and then subtracts
    /// the frame time; e.g. at 60 fps the window reaches zero about 60 frames after Leave, and
    /// ResetCheck ends the chain.
    /// </summary>
    public override void ManualUpdate()
    {
        if(_isCheckCombo)
        {
            if(_ownerRoot.IsHero())
            {
                if (!_isHighLight)
                {
                    _isHighLight = true;
                    SetHighLightEffect(_isHighLight);
                }
            }

            _allowNextComboTime -= Time.deltaTime;

            if (_allowNextComboTime <= 0)
            {
                ResetCheck();
            }
        }
    }

    /// <summary>
    /// Handles only the Attack animation event; every other event, including PlaySound, leaves
    /// retValue false and goes to the base.
    /// </summary>
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool retValue = false;

        if (evt != null)
        {
            switch (evt._commonEventType)
            {
                case CommonEventType.AnimationEvent:
                    AnimationEvent animEvent = (evt as AnimationEvent);
                    switch (animEvent._AniEventType)
                    {
                        case AnimationEventType.Attack:
                            {
                                int myCode = 0;
                                // 공격 실행
                                myCode = _MyCode;
                                // The third hit reads its data from _MyCode + 100; e.g. with
                                // _MyCode 1000 the first two hits use 1000 and the third uses
                                // 1100.
                                if (_curComboCount == 3)
                                {
                                    myCode += 100;
                                }

                                // 몬스터 공격코드에서 버프리스트 뽑아오기
                                List<BuffEvent> retBuffList = new List<BuffEvent>();
                                List<BuffEvent> buffEvents = GameUtil.GetBuffs(myCode, _wizardRoot);

                                // The first buff not aimed at enemies is taken out of buffEvents
                                // so it is not spread over enemies. The break stops after one, so
                                // any later non-enemy buff stays in the list.
                                for (int i = 0; i < buffEvents.Count; ++i)
                                {
                                    if (buffEvents[i]._TargetType != BuffTargrtType.Enemy)
                                    {
                                        retBuffList.Add(buffEvents[i]);
                                        buffEvents.RemoveAt(i);
                                        break;
                                    }
                                }

                                // The third hit also adds the buffs of a further +100 code; with
                                // _MyCode 1000 that is 1200, and myCode stays 1200 when it is
                                // passed to SpawnHealBall.
                                if (_curComboCount > 2)
                                {
                                    myCode += 100;
                                    List<BuffEvent> heal2BuffEvents = GameUtil.GetBuffs(myCode, _wizardRoot);
                                    if (heal2BuffEvents.Count > 0)
                                    {
                                        for (int i = 0; i < heal2BuffEvents.Count; ++i)
                                        {
                                            buffEvents.Add(heal2BuffEvents[i]);
                                        }
                                    }
                                }

                                SetDamageValue(buffEvents, 1);

                                List<ObjectBase> hitMonsters = new List<ObjectBase>();
                                List<ObjectBase> checkCountMonsters = new List<ObjectBase>();

                                // 타입별 공격 체크
                                if (_curComboCount > 2)
                                {
                                    // The third hit searches around a point 0.046 units in front
                                    // of the wizard; the first two use the default search.
                                    Vector3 radomPos = _wizardRoot.transform.position + _wizardRoot.transform.forward * 0.046f;
                                    checkCountMonsters = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(buffEvents, radomPos);
                                    // Keeps only targets that are already dead before the buffs
                                    // land: null and living entries are removed, iterating
                                    // backward so RemoveAt does not shift items not yet visited.
                                    for(int i = checkCountMonsters.Count - 1; i >= 0; --i)
                                    {
                                        if((checkCountMonsters[i] == null) || (!checkCountMonsters[i]._IsDie))
                                        {
                                            checkCountMonsters.RemoveAt(i);
                                            continue;
                                        }
                                    }
                                    hitMonsters = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEvents, radomPos);
                                }
                                else
                                {
                                    checkCountMonsters = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(buffEvents);
                                    for (int i = checkCountMonsters.Count - 1; i >= 0; --i)
                                    {
                                        if ((checkCountMonsters[i] == null) || (!checkCountMonsters[i]._IsDie))
                                        {
                                            checkCountMonsters.RemoveAt(i);
                                            continue;
                                        }
                                    }
                                    hitMonsters = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEvents);
                                }

                                // Leaves only non-null, non-shattering targets that the search
                                // above did not find dead, so a heal ball comes only from a
                                // monster that was alive when this hit landed.
                                for (int i = hitMonsters.Count - 1; i >= 0; --i)
                                {
                                    if ((hitMonsters[i] == null) || (hitMonsters[i] is IShatteringObject) || (checkCountMonsters.Contains(hitMonsters[i])))
                                    {
                                        hitMonsters.RemoveAt(i);
                                        continue;
                                    }
                                }

                                if (hitMonsters.Count > 0)
                                {
                                    PlayHittingSense(true, false);

                                    SpawnHealBall(hitMonsters, myCode);
                                }

                                // Clears the wizard's attack input flag and marks the event
                                // handled, so the base never sees it.
                                _wizardRoot.isAttackInputUpdate = false;
                                retValue = true;
                            }
                            break;
                        case AnimationEventType.PlaySound:
                            break;
                    }
                    break;
            }
        }

        if (retValue == false)
        {
            return base.OnMessage(senderObj, evt);
        }

        return retValue;
    }

    

    #region Action Functions
    /// <summary>
    /// Fires one heal ball per monster and heals the wizard once for all of them. Each monster adds
    /// buff2_value percent to a total capped at buff2_formula; e.g. 5 per monster, a cap of 12 and
    /// three monsters gives 5, 10, then 15 capped to 12, so the wizard gains 12% of _MaxHp. The
    /// return value is always 0f.
    /// </summary>
    float SpawnHealBall(List<ObjectBase> hitMonsters, int skillcode)
    {
        int dataCode = _MyCode;
        // The rates come from _MyCode on the first two hits and _MyCode + 100 on the third, not
        // from the skillcode argument, which only goes on to Drain.
        if (_curComboCount > 2)
        {
            dataCode += 100;
        }

        float retValue = 0f;

        float totalRate = 0f;
        float healRate = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(dataCode, "buff2_value");

        float maxHealRate = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(dataCode, "buff2_formula");

        float healValue = _wizardRoot._MaxHp * (healRate * 0.01f);

        List<BuffEvent> buffList = GameUtil.GetBuffs(dataCode, _wizardRoot);

        Proj.ProjectileInfo projectileInfo = GameUtil.GetDefaultProjectileInfo(_wizardRoot, buffList);
        // Heal balls travel at half the default projectile velocity.
        projectileInfo._Velocity *= 0.5f;



        for (int i = 0; i < hitMonsters.Count; ++i)
        {
            // A point halfway up the monster's height.
            Vector3 destPos = hitMonsters[i].transform.position + (hitMonsters[i].transform.up * (hitMonsters[i]._Height * 0.5f));

            // Each ball gets a new state machine with new state objects, because the ready state
            // keeps its own one-second timer and each state holds its own target; each state is
            // given the wizard.
            StateMachine<Constants.ObjectState, object> states = new StateMachine<Constants.ObjectState, object>();
            states.AddState(Constants.ObjectState.CommonStart, new SoulSteelHealBallReadyState(_wizardRoot));
            states.AddState(Constants.ObjectState.CommonMove, new SoulSteelHealBallMoveState(_wizardRoot));
            states.AddState(Constants.ObjectState.CommonEnd, new SoulSteelHealBallFinishState());

            SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(GetSkillEffectPath("skill03_heal"), "AssetBundleCacheNoDelete", destPos, projectileInfo, states);

            totalRate += healRate;
            if (totalRate >= maxHealRate)
            {
                totalRate = maxHealRate;
            }
        }

        // With no monsters, totalRate stays 0 and no heal is applied.
        if (totalRate > 0f)
        {
            healValue = _wizardRoot._MaxHp * (totalRate * 0.01f);

            Drain(healValue, skillcode);
        }

        return retValue;
    }



    /// <summary>
    /// Heals by the amount cast to int, which drops the fraction (123.9 gives 123).
    /// </summary>
    void Drain(float drainValue, int skillcode)
    {
        _wizardRoot.AddHp((int)drainValue);
    }
    #endregion
    #region StateMachine

    /// <summary>
    /// First heal-ball state: the ball drifts upward for one second, then switches to the move
    /// state.
    /// </summary>
    public class SoulSteelHealBallReadyState : ProjectileReadyState
    {
        Vector3 _destPos;
        ObjectBase _target;
        float _moveReadyTime = 1f;
        public SoulSteelHealBallReadyState()
        {
        }

        public SoulSteelHealBallReadyState(Projectile owner) : base(owner)
        {
        }

        public SoulSteelHealBallReadyState( ObjectBase target)
        {
            _target = target;
        }

        /// <summary>
        /// A missing or dead target ends the ball at once, without entering the base state.
        /// </summary>
        public override void Enter()
        {
            if(_target != null)
            {
                if(_target._IsDie)
                {
                    _owner.ChangeState(Constants.ObjectState.CommonEnd);
                    return;
                }
            }
            else
            {
                _owner.ChangeState(Constants.ObjectState.CommonEnd);
                return;
            }

            base.Enter();
        }

        public override void Update()
        {
            _owner._PrevPosition = _owner.transform.position;
            // Rises along the ball's own up axis at 0.02 units per second and adds that distance
            // to the total move length.
            _owner.transform.position += _owner.transform.up * 0.02f * Time.deltaTime;
            _owner.AddTotalMoveLength(Vector3.Distance(_owner._PrevPosition, _owner.transform.position));


            // _moveReadyTime starts at 1 and is never reset, so each ready-state object times only
            // one rise.
            _moveReadyTime -= Time.deltaTime;

            if(_moveReadyTime <= 0f)
            {
                _owner.ChangeState(Constants.ObjectState.CommonMove);
            }
        }
    }

    /// <summary>
    /// Second heal-ball state: the ball flies straight at its target at the projectile's velocity,
    /// with the same start guard as the ready state.
    /// </summary>
    public class SoulSteelHealBallMoveState : ProjectileMoveState
    {
        ObjectBase _target;
        public SoulSteelHealBallMoveState()
        {
        }

        public SoulSteelHealBallMoveState(Projectile owner) : base(owner)
        {
        }

        public SoulSteelHealBallMoveState(ObjectBase target)
        {
            _target = target;
        }

        public override void Enter()
        {
            if (_target != null)
            {
                if (_target._IsDie)
                {
                    _owner.ChangeState(Constants.ObjectState.CommonEnd);
                    return;
                }
            }
            else
            {
                _owner.ChangeState(Constants.ObjectState.CommonEnd);
                return;
            }

            base.Enter();
        }

        public override void Update()
        {
            _owner._PrevPosition = _owner.transform.position;
            // The direction is recomputed each frame, so the ball follows a moving target; only
            // the horizontal part of each step counts toward the move length.
            Vector3 forwardVec = _target.transform.position - _owner.transform.position;
            _owner.transform.position += forwardVec.normalized * _owner._Velocity * Time.deltaTime;

            Vector3 prevPosXZ = _owner._PrevPosition;
            prevPosXZ.y = 0f;
            Vector3 curPosXZ = _owner.transform.position;
            curPosXZ.y = 0f;

            _owner.AddTotalMoveLength(Vector3.Distance(prevPosXZ, curPosXZ));

            if (_owner._CurAttackTickTime > 0f)
            {
                _owner._CurAttackTickTime -= Time.deltaTime;
            }
            
            // Once the tick timer is at or below zero, CrashProcess is asked; here it returns
            // true, so the ball goes to the end state on that frame.
            if (_owner._CurAttackTickTime <= 0f)
            {
                if (CrashProcess())
                {
                    _owner.ChangeState(Constants.ObjectState.CommonEnd);
                }
                else
                {
                    CollisionEffect(_owner._AttackEffectPathKey);

                    _owner._CurAttackTickTime = _owner._AttackTickTime;
                    _owner._AttackActorSeqs.Clear();
                }
            }
        }

        protected override bool CrashProcess()
        {
            return true;
        }
    }

    /// <summary>
    /// End state that adds no behavior to ProjectileFinishState.
    /// </summary>
    public class SoulSteelHealBallFinishState : ProjectileFinishState
    {
        public SoulSteelHealBallFinishState()
        {
        }

        public SoulSteelHealBallFinishState(Projectile owner) : base(owner)
        {
        }

        public SoulSteelHealBallFinishState(int attackIdx)
        {
        }

        
    }
    #endregion
}
