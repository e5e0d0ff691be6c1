/*
 * Defines the network bugbear wizard monster. InitMeshObjectComponent runs once the mesh exists
 * and adds the shadow and the animation controller. InitActorParameter sets the damage sound key
 * and a height scaled by _Scale. InitStateMachine registers the global state, the shared monster
 * states, the network chase and ready-order states, and skill states 1 to 4 only where the data
 * table holds a valid code, then starts in ActorReadyOrder. Effect keys and the atk01 and atk02
 * clip names depend on whether the Boss bit is set in _ExistType.
 */
using UnityEngine; // <--- NGUI 용 유니티 엔진 선언
using Extensions;

// 네트워크 몬스터
public class ObdeniaBugbearWizard : ObdeniaMonsterRootBase {
    public ObdeniaBugbearWizard()
            : base() {
    }

    /// <summary>
    ///  이펙트 패스 키를 구함
    /// </summary>
    public override int GetEffectPathKey(string effectName) {
        // BugbearWizardEffect is asked first, with a flag for whether the Boss bit is set.
        int resourceKey = BugbearWizardEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Boss));
        // A key of 0 or below means BugbearWizardEffect has nothing for this name, and the base
        // lookup is used instead.
        if (resourceKey > 0)
            return resourceKey;

        return base.GetEffectPathKey(effectName);
    }

    /// <summary>
    /// The |= operator adds the Monster and Normal bits to whatever _ExistType already holds. The
    /// elite subclass adds Elite instead of Normal.
    /// </summary>
    protected override void SetTypes() {
        _ExistType |= Constants.ActorExistType.Monster;
        _ExistType |= Constants.ActorExistType.Normal;
    }
    
    protected override void InitNavMeshAgent() {
        base.InitNavMeshAgent();
    }

    /// <summary>
    /// Mesh 객체 부가 컴포넌트 부착 구현
    /// </summary>
    public override void InitMeshObjectComponent() {
        base.InitMeshObjectComponent();

        // Without a mesh object, neither the shadow nor the animation controller is set up.
        if (_PartsController._MeshObject == null) {
            return;
        }        

                /// [참고] 그림자 만들기(메시가 준비된 상황이다)
                _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 3.5f, 0f, Constants.ShadowType.Default);

        // Reuses an AnimationControllerBase already on the mesh prefab and adds one only if it is
        // missing.
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        /// 'AnimationController' 초기화
        if (_AnimationController == null) {
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        }
        
        _AnimationController.Initialize(this, "bugbear_wizard_", 
                                                "Characters/" + "Monster/Bugbear_wizard/Animation/"); /// <--- _bone 명 앞의 접두어.
    }

    /// <summary>
    /// 액터 정보 초기화 구현
    /// </summary>
    public override void InitActorParameter() {
        base.InitActorParameter();

        // The fixed key from GetDamageSoundPathKey is stored for damage sounds.
        _damageSoundPathKey = GetDamageSoundPathKey();
        // Height scales with the actor. Example: _Scale 2 gives about 0.062. The stun state places
        // its effect this high above the transform.
        _Height = 0.030999998f * _Scale;
    }

    /// <summary>
    /// 데미지 사운드 경로 키 구함
    /// </summary>
    public static int GetDamageSoundPathKey() {
        // Static, so the key can be read without an instance.
        return 455402;
    }

    /// <summary>
    /// 상태 머신 초기화 구현
    /// </summary>
    public override void InitStateMachine() {
        _StateMachine.SetGlobalState(new BugbearWizardGlobalState(this));
        /// 서버로 부터 행동을 수신하지 못했을때 '대기모션'으로 표시되는 상태
        /// : 살짝 투명한 상태로 서버의 행동을 대기함.
        BugbearWizardIdleState bugbearWizardIdleState = new BugbearWizardIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, bugbearWizardIdleState);
        /// 순찰 상태        
        BugbearWizardPatrolState bugbearWizardPatrolState = new BugbearWizardPatrolState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPatrol, bugbearWizardPatrolState);
        /// 전투 준비 상태        
        BugbearWizardPrepareCombatState bugbearWizardPrepareCombatState = new BugbearWizardPrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, bugbearWizardPrepareCombatState);
        /// 특정 위치로 이동 상태
        BugbearWizardMoveToPositionState bugbearWizardMoveToPositionState = new BugbearWizardMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, bugbearWizardMoveToPositionState);

        /// 범위 공격 상태
        if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code" /* 스킬1 코드 */) == true) {
            BugbearWizardSkillActionState bugbearWizardSkillActionState = new BugbearWizardSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, bugbearWizardSkillActionState);
            // SetActionValue receives the skill info and the buffs built from the same skill code,
            // read again from the data table and cast to int.
            bugbearWizardSkillActionState.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs(
                                                                            (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.
                                                                                    GetData(_ObjectCode, "monster_skill1_code"), this, null));
        }
        /// 돌진 공격 상태
        if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code" /* 스킬2 코드 */) == true) {
            BugbearWizardSkillAction2State bugbearWizardSkillAction2State = new BugbearWizardSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, bugbearWizardSkillAction2State);
            bugbearWizardSkillAction2State.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs(
                                                                            (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.
                                                                                    GetData(_ObjectCode, "monster_skill2_code"), this, null));
        }

        /// ExtraSkill 1 상태 : 3스킬 본체
        if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code" /* 스킬3 코드 */) == true) {
            // Skill 3 fires one projectile from the weapon bone and shares the atk03 clip with
            // skill 4.
            BugbearWizardSkillAction3State bugbearWizardSkillAction3State = new BugbearWizardSkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, bugbearWizardSkillAction3State);
            bugbearWizardSkillAction3State.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs(
                                                                            (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.
                                                                                    GetData(_ObjectCode, "monster_skill3_code"), this, null));
        }

        /// ExtraSkill 2 상태
        if (IsVaildSkillCode(_ObjectCode, "monster_skill4_code" /* 스킬4 코드 */) == true) {
            // Skill 4 fires a fan of projectiles from the monster's position.
            BugbearWizardSkillAction4State bugbearWizardSkillAction4State = new BugbearWizardSkillAction4State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, bugbearWizardSkillAction4State);
            bugbearWizardSkillAction4State.SetActionValue(GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs(
                                                                            (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.
                                                                                    GetData(_ObjectCode, "monster_skill4_code"), this, null));
        }

        /// 공격 후 딜레이 상태        
        BugbearWizardAttackDelayState bugbearWizardAttackDelayState = new BugbearWizardAttackDelayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, bugbearWizardAttackDelayState);
        /// 피격 상태
        BugbearWizardDamagedState bugbearWizardDamagedState = new BugbearWizardDamagedState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, bugbearWizardDamagedState);
        /// 넉백 상태        
        BugbearWizardKnockBackState bugbearWizardKnockBackState = new BugbearWizardKnockBackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, bugbearWizardKnockBackState);
        /// 스턴 상태
        BugbearWizardStunState bugbearWizardStunState = new BugbearWizardStunState(this);
        // The wizard's own stun state is used here, which positions and scales the stun effect for
        // this model.
        _StateMachine.AddState(Constants.ObjectState.ActorStun, bugbearWizardStunState);
        /// 원래 자리로 돌아옴 상태        
        BugbearWizardReturnToSpawnPosState bugbearWizardReturnToSpawnPosState = new BugbearWizardReturnToSpawnPosState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, bugbearWizardReturnToSpawnPosState);
        /// 죽음 상태
        BugbearWizardDieState bugbearWizardDieState = new BugbearWizardDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, bugbearWizardDieState);
        /// 행동패턴 갱신 상태.
        BugbearWizardNextActionThinkState bugbearWizardNextActionThinkState = new BugbearWizardNextActionThinkState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, bugbearWizardNextActionThinkState);

        /// 자력 상태
        MonsterMagnetState bugbearWizardMagnetState = new MonsterMagnetState(this);
        // The magnet, stone, frozen, fear and sleep states use the shared Monster classes.
        _StateMachine.AddState(Constants.ObjectState.ActorMagnet, bugbearWizardMagnetState);
        /// 석화 상태
        MonsterStoneState bugbearWizardStoneState = new MonsterStoneState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStone, bugbearWizardStoneState);
        /// 냉동 상태
        MonsterFrozenState bugbearWizardFrozenState = new MonsterFrozenState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFrozen, bugbearWizardFrozenState);
        /// 공포 상태
        MonsterFearState bugbearWizardFearState = new MonsterFearState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFear, bugbearWizardFearState);
        /// 수면 상태
        MonsterSleepState bugbearWizardSleepState = new MonsterSleepState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorSleep, bugbearWizardSleepState);
        /// 추격 상태
        ObdeniaBugbearWizardChaseState bugbearwizardObdeniaChaseState = new ObdeniaBugbearWizardChaseState(this);
        // Chase uses the network wizard variant, while detour chase uses the shared monster class.
        _StateMachine.AddState(Constants.ObjectState.ActorChase, bugbearwizardObdeniaChaseState);
        /// 우회 추적 상태
        MonsterDetourChaseState bugbearWizardDetourChaseState = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, bugbearWizardDetourChaseState);
        /// 명령 수행 대기 상태
        ObdeniaMonsterReadyOrderState bugbearWizardReadyOrderState = new ObdeniaMonsterReadyOrderState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, bugbearWizardReadyOrderState);
        /// 방어력 파괴
        MonsterArmorBreaked bugbearArmorState = new MonsterArmorBreaked(this);
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, bugbearArmorState);

        // This is called last, after every state is registered, so ActorReadyOrder exists when the
        // change happens.
        ChangeState(Constants.ObjectState.ActorReadyOrder); // <--- 시작시 명령 수행을 기다림.
    }

    /// <summary>
    /// 스킬 애니메이션 이름 구함
    /// </summary>
    public override string GetSkillAnimationName(int skillNum) {
        // An unknown skill number returns an empty string.
        string animName = string.Empty;

        // 보스 여부
        bool isBoss = GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Boss);

        switch (skillNum) {
            case 1:
                // Boss monsters use the atk01_boss clip; others use the shared atk01 name.
                animName = (isBoss == false) ? MonsterRootBase._atk01 : "atk01_boss";
                break;
            case 2:
                // Boss monsters use the atk02_boss clip; others use the shared atk02 name.
                animName = (isBoss == false) ? MonsterRootBase._atk02 : "atk02_boss";
                break;
            case 3:
                // Skills 3 and 4 both use atk03, whether or not the Boss bit is set.
                animName = MonsterRootBase._atk03;
                break;
            case 4:
                animName = MonsterRootBase._atk03;
                break;
        }

        return animName;
    }

}
