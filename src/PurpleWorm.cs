/*
 * Defines a boss worm monster that flags itself as a boss, tunes its nav agent, registers its
 * state machine, and answers hit tests with one of three shapes chosen by _CheckType. Skill states
 * rewrite _CheckType while the worm moves, so IsValidPoint reads state that those states write.
 * InitActorParameter picks HP thresholds from the data table's sort_type, and Update spends them
 * by spawning poison puddles at the hero. DieProcess clears the thresholds and ends the puddles.
 * InitMeshObjectComponent creates the bone list that the Rectangles test walks; without it that
 * test never reports a hit.
 */
using UnityEngine;
using System.Collections.Generic;
using Constants.DirectionAction;

public class PurpleWorm : MonsterRootBase {
    /// <summary>
    /// Selects the hit-test shape in IsValidPoint: Default uses the base test only, DoubleCircle
    /// adds a second circle centred on the head bone, and Rectangles tests strips between body
    /// bones.
    /// </summary>
    public enum CheckType {
        Default,
        DoubleCircle,
        Rectangles,
    }

    /// <summary>
    /// Set to DoubleCircle and back to Default by PurpleWormSkillActionState on MovingStart,
    /// MovingEnd and Leave, and read on every IsValidPoint call.
    /// </summary>
    public CheckType _CheckType = CheckType.Default;
    /// <summary>
    /// Cached head bone, looked up by name the first time the DoubleCircle test runs.
    /// </summary>
    protected Transform _headBone;
    /// <summary>
    /// Holds Bone03, Bone06, Bone08 and Bone10 in that order (names built with the "00" format);
    /// consecutive pairs form the body segments of the Rectangles test.
    /// </summary>
    public List<Transform> _Bones { get; protected set; }
    /// <summary>
    /// Ground stone effect created by PurpleWormStartState and kept hidden until the worm surfaces.
    /// </summary>
    public SimpleEffect _hole_stone = null;
    /// <summary>
    /// HP percentages that have not yet triggered a poison puddle; each entry is removed once it
    /// fires.
    /// </summary>
    protected List<float> _hpPercents = new List<float>();

    public PurpleWorm()
        : base() {
    }

    /// <summary>
    /// Looks in the worm's own effect table first; a key of zero or less counts as not found there,
    /// so the lookup falls back to the base table.
    /// </summary>
    public override int GetEffectPathKey(string effectName) {
        int hKey = PurpleWormEffect.GetEffectPathKey(effectName, false);
        if (0 < hKey) return hKey;

        return base.GetEffectPathKey(effectName);
    }

    /// <summary>
    /// Returns whether findingPoint hits this worm under the shape chosen by _CheckType; a value
    /// matched by no case leaves the result false.
    /// </summary>
    public override bool IsValidPoint(Vector3 checkFoward,
                                      Vector3 findingPoint,
                                      float defalutDistance,
                                      float findingDistance,
                                      Constants.ForceGroupType findingForceGroup = Constants.ForceGroupType.All,
                                      float findingAngle = 360,
                                      float findingHeight = 0.049999997f,
                                      Constants.ObjectType objType = Constants.ObjectType.All) {
        bool result = false;

        switch (_CheckType) {
            case CheckType.Default:
                result = base.IsValidPoint(checkFoward,
                                           findingPoint,
                                           defalutDistance,
                                           findingDistance,
                                           findingForceGroup,
                                           findingAngle,
                                           findingHeight,
                                           objType);
                break;
            
            // The base test runs first, and only on a miss are the same distance, cone and height
            // checks repeated with the head bone as a second centre.
            case CheckType.DoubleCircle: {
                    if (_headBone == null) {
                        _headBone = GameUtil.FindTransformByName(transform, "Bone11");
                    }

                    result = base.IsValidPoint(checkFoward,
                                               findingPoint,
                                               defalutDistance,
                                               findingDistance,
                                               findingForceGroup,
                                               findingAngle,
                                               findingHeight,
                                               objType);

                    if (result == false && enabled && IsSearchable(findingForceGroup, objType)) {
                        // The head point takes the owner's root height, so the height check below
                        // measures against ground level rather than the raised head.
                        Vector3 ownerHeadPos = new Vector3(_headBone.position.x, transform.position.y, _headBone.position.z);
                        Vector3 toOtherVec;
                        Vector3 findingPointTemp = findingPoint;
                        findingPointTemp.y = 0;
                        Vector3 ownerTempPos;
                        // A findingAngle of 360 gives a half angle of 180, so every direction
                        // passes the cone check.
                        float halfAngle = findingAngle * 0.5f;
                        ownerTempPos = ownerHeadPos;
                        ownerTempPos.y = 0;

                        // Example: a findingDistance of 1 and a _Radius of 0.5 give a reach of
                        // 1.5, measured on the XZ plane only.
                        float findingDist = findingDistance + _Radius;
                        float dist = Vector3.Distance(findingPointTemp, ownerTempPos);   // 대상과의 거리

                        if (dist <= findingDist) {
                            // 유효한 범위 이내라면
                            toOtherVec = (ownerHeadPos - findingPoint);
                            toOtherVec.y = 0;
                            float angle = Vector3.Angle(checkFoward, toOtherVec.normalized); // 방향과의 각도
                                                                                             // Radius가 있으므로 등호 포함
                            if (angle <= halfAngle || dist <= _Radius) {
                                // With the default findingHeight of about 0.05, a point more than
                                // that above or below the worm's root height misses even when it
                                // is inside the circle.
                                float distY = GameUtil.CustomAbs(findingPoint.y - ownerHeadPos.y);
                                if (distY <= findingHeight)
                                    result = true;
                            }
                        }
                    }
                    break;
                }
            case CheckType.Rectangles: {
                    // _Bones is normally filled in InitMeshObjectComponent. This refill covers the
                    // case where it is still empty. If IsValidPoint runs before that method has
                    // created the list, _Bones is null and no hit is reported.
                    if (_Bones == null)
                        break;
                    if (_Bones.Count == 0) {
                        int[] boneNameStrings = { 3, 6, 8, 10 };

                        for (int i = 0; i < boneNameStrings.Length; i++) {
                            _Bones.Add(GameUtil.FindTransformByName(transform, "Bone" + boneNameStrings[i].ToString("00")));
                        }
                    }

                    // Each guard below only clears checkEnable, so all of them run and any single
                    // failure skips the bone test.
                    bool checkEnable = true;
                    // Actor가 활성화되었는지 Check, Actor Component가 비활성화되면 Skill Check 할 필요 없음
                    if (base.enabled == false)
                        checkEnable = false;

                    Actor thisActor = this as Actor;
                    if (thisActor != null) {
                        // A worm flagged as a pet is never hit by this test.
                        if ((thisActor._ExistType & Constants.ActorExistType.Pet) != 0)
                            checkEnable = false;
                    }

                    // 대상 아군 판별
                    Constants.ForceGroupType findUseForceGroup = _ForceGroup & findingForceGroup;
                    // Force groups are flags; the AND keeps only the groups both sides share, and
                    // zero means there is no overlap.
                    if (findUseForceGroup == 0)
                        checkEnable = false;

                    // Collider가 감지되는지 확인 (Skill Cancel 상태가 되면 Skill 충돌이 비활성화)
                    if (_IsDetect == false)
                        checkEnable = false;

                    // Initialize가 완료되지 않으면, Skill Check 하지 않음
                    if (_IsCompleteCreate == false)
                        checkEnable = false;

                    // Obj Type 판단
                    Constants.ObjectType finalUseObjType = _ObjectType & objType;
                    if (finalUseObjType == 0)
                        checkEnable = false;

                    if (checkEnable) {
                        // Walks the segments from tail to head: with four bones the pairs are
                        // (Bone08, Bone10), (Bone06, Bone08) and (Bone03, Bone06), and the first
                        // segment that contains the point ends the loop.
                        for (int i = _Bones.Count - 1; i >= 1; i--) {
                            Vector3 direct = new Vector3(_Bones[i].position.x, 0f, _Bones[i].position.z) - new Vector3(_Bones[i - 1].position.x, 0f, _Bones[i - 1].position.z);
                            direct = direct.normalized;
                            // Each segment starts at the lower-index bone at the owner's ground
                            // height and points along the flattened bone-to-bone direction. Its
                            // length is the full 3D distance between the bones, and _Radius and
                            // findingDistance are passed for its extent.
                            if (GameUtil.IsInthePlaneStart(findingPoint, new Vector3(_Bones[i - 1].position.x, transform.position.y, _Bones[i - 1].position.z), direct, Vector3.Distance(_Bones[i].position, _Bones[i - 1].position), _Radius, findingDistance, 0.05f)) {
                                result = true;
                                break;
                            }
                        }
                    }
                    break;
                }
        }
        return result;
    }

    /// <summary>
    /// ORs in the Boss and Monster flags and keeps any flags already set.
    /// </summary>
    protected override void SetTypes() {
        // _ExistType
        _ExistType |= Constants.ActorExistType.Boss;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    protected override void InitNavMeshAgent() {
        base.InitNavMeshAgent();

        // Unity treats a lower avoidance priority as more important, so at 1 other agents give way
        // to the worm; the same value is stored in _OriAvoidancePriority.
        _OriAvoidancePriority = _NavAgentController.avoidancePriority = 1;
        // Turns at 90 degrees per second.
        _NavAgentController.angularSpeed = 90;
        _NavAgentController.radius = GameUtil.GetRadius(0.02f, this);  // 보수적으로 보정함
    }

    public override void InitActorParameter() {
        base.InitActorParameter();

        // Boss HP 세팅
        SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.SetBossMonHp((int)_MaxHp);
        // sort_type selects the HP thresholds: Mini_Boss gets one at 50%, Small_Boss and Fury_Boss
        // get 25, 50 and 75%, and any other type gets none, so Update spawns no puddles.
        int sort_type = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "sort_type");
        switch (sort_type) {
            case (int)Constants.MonSortType.Mini_Boss:
                _hpPercents.Add(50.0f);
                break;
            case (int)Constants.MonSortType.Small_Boss:
            case (int)Constants.MonSortType.Fury_Boss:
                _hpPercents.Add(25.0f);
                _hpPercents.Add(50.0f);
                _hpPercents.Add(75.0f);
                break;
        }

        _damageSoundPathKey = GetDamageSoundPathKey();
        // Height scales with the actor, so a _Scale of 2 gives 0.13.
        _Height = 0.065f * _Scale;
    }

    /// <summary>
    /// Returns one fixed key for every worm; InitActorParameter caches it in _damageSoundPathKey.
    /// </summary>
    public static int GetDamageSoundPathKey() {
        return 452211;
    }

    public override void InitMeshObjectComponent() {
        base.InitMeshObjectComponent();

        // Without a mesh object nothing below runs, so _Bones stays unset and the Rectangles hit
        // test reports no hits.
        if (_PartsController._MeshObject == null) {
            return;
        }

        // The shadow starts hidden; PurpleWormStartState turns it on at the StartAni event.
        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 7.0f, 0.0f, Constants.ShadowType.Default);
        _Shadow.SetActive(false);
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        // Reuses an animation controller already on the mesh and adds one only when none exists.
        if (_AnimationController == null)
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        _AnimationController.Initialize(this, "purpleworm_", "Characters/" + "Monster/purpleworm/Animation/");

        // A new list is made on each call, so running this again replaces the bones instead of
        // appending duplicates.
        _Bones = new List<Transform>();

        int[] boneNameStrings = { 3, 6, 8, 10 };

        for (int i = 0; i < boneNameStrings.Length; i++) {
            _Bones.Add(GameUtil.FindTransformByName(transform, "Bone" + boneNameStrings[i].ToString("00")));
        }
    }


    /// <summary>
    /// Skill states are registered only when the data table holds a valid code for that slot, so
    /// those ObjectState keys can be missing. The method ends by entering ActorStart, so every
    /// state has to be added before that call.
    /// </summary>
    public override void InitStateMachine() {
        // Global
        _StateMachine.SetGlobalState(new PurpleWormGlobalState(this));
        // Start
        PurpleWormStartState startState = new PurpleWormStartState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStart, startState);
        // Idle
        PurpleWormIdleState idleState = new PurpleWormIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);
        // PatrolState
        PurpleWormPatrolState patrolState = new PurpleWormPatrolState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);
        // PrepareCombatState
        PurpleWormPrepareCombatState prepareCombatState = new PurpleWormPrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);
        // Chase
        PurpleWormChaseState chaseState = new PurpleWormChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);
        // DetourChase
        MonsterDetourChaseState dch = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, dch);
        // MoveToPositionState
        PurpleWormMoveToPositionState moveToPositionState = new PurpleWormMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);
        // SkillAction0
        if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code")) {
            PurpleWormSkillAction0State skillAction0State = new PurpleWormSkillAction0State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillAction0State);
            // Skill0 receives only its skill info; the later slots also receive the buffs looked
            // up from the same skill code.
            skillAction0State.SetActionValue(GetSkillInfo("monster_skill0_code"));
        }
        // SkillAction1
        if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code")) {
            PurpleWormSkillActionState skillAction1State = new PurpleWormSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillAction1State);
            skillAction1State.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs(((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code")), this));
        }
        // SkillAction2
        if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code")) {
            PurpleWormSkillAction2State skillAction2State = new PurpleWormSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillAction2State);
            skillAction2State.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs(((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code")), this));
        }
        // SkillAction3
        if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code")) {
            PurpleWormSkillAction3State skillAction3State = new PurpleWormSkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillAction3State);
            skillAction3State.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs(((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code")), this));
        }
        // SkillAction4
        if (IsVaildSkillCode(_ObjectCode, "monster_skill4_code")) {
            PurpleWormSkillAction4State skillAction4State = new PurpleWormSkillAction4State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, skillAction4State);
            skillAction4State.SetActionValue(GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs(((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code")), this));
        }
        // SkillAction5
        if (IsVaildSkillCode(_ObjectCode, "monster_skill5_code")) {
            PurpleWormSkillAction5State skillAction5State = new PurpleWormSkillAction5State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction5, skillAction5State);
            skillAction5State.SetActionValue(GetSkillInfo("monster_skill5_code"), GameUtil.GetBuffs(((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill5_code")), this));
        }
        // AttackDelayState
        PurpleWormAttackDelayState attackDelayState = new PurpleWormAttackDelayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);
        // DamagedState
        PurpleWormDamagedState damagedState = new PurpleWormDamagedState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);
        // KnockBackState
        PurpleWormKnockBackState knockBackState = new PurpleWormKnockBackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);
        // StunState
        PurpleWormStunState stunState = new PurpleWormStunState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);
        // ReturnToSpawnPosState
        PurpleWormReturnToSpawnPosState returnToSpawnPosState = new PurpleWormReturnToSpawnPosState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPosState);
        // DieState
        PurpleWormDieState dieState = new PurpleWormDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);
        // NextAction
        PurpleWormNextActionThinkState nextActionState = new PurpleWormNextActionThinkState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionState);
        // MonsterMagnet
        MonsterMagnetState mmState = new MonsterMagnetState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMagnet, mmState);
        // MonsterStone
        MonsterStoneState msState = new MonsterStoneState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStone, msState);
        // Frozen
        MonsterFrozenState frozenState = new MonsterFrozenState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozenState);
        // Fear
        MonsterFearState fearState = new MonsterFearState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFear, fearState);
        // Sleep
        MonsterSleepState sleepState = new MonsterSleepState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorSleep, sleepState);
        // Intro
        PurpleWormIntroBossState introBossState = new PurpleWormIntroBossState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorBossIntro, introBossState);
        // ArmorBreak
        MonsterArmorBreaked armorBreakState = new MonsterArmorBreaked(this);
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreakState);

        // Default State
        ChangeState(Constants.ObjectState.ActorStart, true);
    }

    /// <summary>
    /// On its first call for a Fury_Boss, this sets _bFuryState and calls ChangeFury through a
    /// newly created MonsterGlobalState. Later calls only return the idle clip name.
    /// </summary>
    public override string GetIdleAnimationName() {
        int sort_type = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "sort_type");
        if (_bFuryState == false && sort_type == (int)Constants.MonSortType.Fury_Boss) {
            _bFuryState = true;
            MonsterGlobalState mgs = new MonsterGlobalState(this);
            mgs.ChangeFury();
        }
        return Constants.ActorCommonAniName.idle_001.ToString();
    }

    /// <summary>
    /// Maps skill numbers 1 to 5 onto the attack clip fields; any other number gives an empty
    /// string.
    /// </summary>
    public override string GetSkillAnimationName(int skillNum) {
        string strClip = string.Empty;

        switch (skillNum) {
            case 1:
                strClip = _atk01;
                break;
            case 2:
                strClip = _atk02;
                break;
            case 3:
                strClip = _atk03;
                break;
            case 4:
                strClip = _atk04;
                break;
            case 5:
                strClip = _atk05;
                break;
        }
        return strClip;
    }

    /// <summary>
    /// Returns no direction-specific idle clip name.
    /// </summary>
    public override string GetDirectionIdleClipName() {
        return string.Empty;
    }

    public override string GetDirectionSkillActionClipName() {
        return string.Empty;
    }

    /// <summary>
    /// Does nothing until creation has completed and the worm is active.
    /// </summary>
    protected override void Update() {
        if (_IsCompleteCreate == false || _IsActive == false) {
            return;
        }
        base.Update();

        if (_hpPercents.Count > 0) {
            // Thresholds are scanned from last to first, and each one reached spawns a puddle at
            // the hero's position. Example: with 25, 50 and 75 left and HP at 40%, the 75 and 50
            // entries both fire in the same frame and only 25 remains.
            float hpPercent = (_CurrentHp / _MaxHp) * 100.0f;
            for (int i = _hpPercents.Count - 1; i >= 0; i--) {
                if (hpPercent <= _hpPercents[i]) {
                    var poison = SingletonGameObjectBase<ObjectManager>.Instance.SpawnMonster((int)Constants.GroupNumberType.IsNotGroup, 451030601, SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.position, Quaternion.identity) as GrowPoisonPuddle;
                    int sort_type = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "sort_type");
                    // For Small_Boss and Fury_Boss a second puddle with another spawn code is
                    // created, and that second puddle is the one given the caster code.
                    switch (sort_type) {
                        case (int)Constants.MonSortType.Small_Boss:
                        case (int)Constants.MonSortType.Fury_Boss:
                            poison = SingletonGameObjectBase<ObjectManager>.Instance.SpawnMonster((int)Constants.GroupNumberType.IsNotGroup, 451100601, SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.position, Quaternion.identity) as GrowPoisonPuddle;
                            break;
                    }
                    poison._CastMonsterUniqueCode = this._UniqueCode;
                    _hpPercents.Remove(_hpPercents[i]);
                }
            }
        }
    }

    public override void DieProcess() {
        base.DieProcess();
        // Clearing the thresholds stops any further puddle spawns from Update.
        _hpPercents.Clear();
        // Ends every GrowPoisonPuddle among the trap objects, including puddles whose caster code
        // is not this worm's.
        var objList = SingletonGameObjectBase<ObjectManager>.Instance.GetObjectList(Constants.ObjectType.Trap);
        for (int i = objList.Count - 1; i >= 0; i--) {
            var poison = objList[i] as GrowPoisonPuddle;
            if (poison != null) {
                poison.ChangeState(Constants.ObjectState.CommonEnd, true);
            }
        }
        
    }

    /// <summary>
    /// Gives every renderer under the effect, inactive ones included, the shared toon cube map
    /// where its _ToonShade slot is empty, and tints its _Color opaque black. A null effect is
    /// ignored.
    /// </summary>
    public void SetStoneColor(SimpleEffect effect) {
        if(effect == null) {
            return;
        }
        Renderer[] renders = effect._RootObject.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renders.Length; ++i) {
            // Renderer.material returns a per-renderer material instance, so these changes do not
            // alter the shared material asset.
            if (renders[i].material != null) {
                if (renders[i].material.HasProperty("_ToonShade") &&
                    renders[i].material.GetTexture("_ToonShade") == null) {
                    renders[i].material.SetTexture("_ToonShade", SingletonGameObjectBase<ResourceManager>.Instance._ToonCubeMap);
                }

                if (renders[i].material.HasProperty("_Color")) {
                    renders[i].material.SetColor("_Color", new Color(0f, 0f, 0f, 1f));
                }
            }
        }
    }
}
