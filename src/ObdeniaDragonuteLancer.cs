/*
 * Defines the Obdenia dragonute lancer monster root. It takes effect keys from
 * DragonuteLancerEffect, using the boss table when the Elite flag is set, and falls back to the
 * base class on a miss. Initialization sets the type flags, height and damage sound, then attaches
 * a shadow and an animation controller to the mesh. InitStateMachine registers skill states for
 * slots 1 to 3 when their codes are valid, plus Obdenia chase and ready-order states, and starts
 * in the ready-order state rather than idle. ObdeniaDragonuteLancer_Elite extends this setup with
 * further states.
 */
using UnityEngine;

/// <summary>
/// 드라곤테 창병 몬스터 루트
/// </summary>
public class ObdeniaDragonuteLancer : ObdeniaMonsterRootBase
{
    #region INIT
    /// <summary>
    /// 이펙트 패스 키 세팅
    /// </summary>
    public override int GetEffectPathKey(string effectName)
    {
        // A return of 0 means the name is not in the lancer table chosen by the Elite flag, so the
        // base lookup below handles it.
        var ret = DragonuteLancerEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Elite));
        if (0 < ret)
        {
            return ret;
        }

        return base.GetEffectPathKey(effectName);

    }
    #region Set Type
    /// <summary>
    /// 타입 설정
    /// </summary>
    protected override void SetTypes()
    {
        // OR keeps existing bits. The Elite subclass replaces this override and sets Elite instead
        // of Normal.
        _ExistType |= Constants.ActorExistType.Normal;
        _ExistType |= Constants.ActorExistType.Monster;
    }
    #endregion
    protected override void InitNavMeshAgent()
    {
        // Unlike DragonuteLord, no radius is set here, so the agent keeps what the base method
        // configured.
        base.InitNavMeshAgent();
    }
    /// <summary>
    /// 모델링 데이터 초기화
    /// </summary>
    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        // With no mesh object, neither a shadow nor an animation controller is set up.
        if (_PartsController._MeshObject == null)
            return;

        _Shadow = ShadowManager.Instance.CreateShadow(gameObject, 1.8f);
        // An existing animation controller on the mesh is reused, and one is added only if absent.
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        if (_AnimationController == null)
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

        // Animation clips are found by the "kobold_lancer_" prefix under this folder.
        _AnimationController.Initialize(this, "kobold_lancer_", "Characters/" + "Monster/Kobold_lancer/Animation/");
    }
    /// <summary>
    /// 파라메터 초기화
    /// </summary>
    public override void InitActorParameter() 
    {
        base.InitActorParameter();
        _damageSoundPathKey = GetDamageSoundPathKey();
        // Height scales with _Scale: a scale of 3 gives 0.015 × 3 = 0.045.
        _Height = 0.015f * _Scale;
    }
    /// <summary>
    /// 데미지 사운드 패스키
    /// </summary>
    public static int GetDamageSoundPathKey()
    {
        return 455401;
    }

    #region InitStateMachine
    /// <summary>
    /// 상태 초기화
    /// </summary>
    public override void InitStateMachine()
    {
        // The global state is set before any regular state is added.
        _StateMachine.SetGlobalState(new DragonuteLancerGlobalState(this));

        // 초기상태
        DragonuteLancerIdleState idle = new DragonuteLancerIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, idle);

        // 경계상태
        DragonuteLancerPatrolState patrol = new DragonuteLancerPatrolState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrol);

        // 전투준비
        DragonuteLancerPrepareCombatState prepareCombat = new DragonuteLancerPrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombat);

        // 특정위치로 이동
        DragonuteLancerMoveToPositionState moveToPosition = new DragonuteLancerMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPosition);

        // Each skill slot gets a state only when IsVaildSkillCode accepts its code, and its buffs
        // are built from that same data-table code. Slot 4 is left to the Elite subclass.
        if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill1_code))
        {
            DragonuteLancerSkillActionState skillAction = new DragonuteLancerSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillAction);
            skillAction.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill1_code),
                GameUtil.GetBuffs((int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill1_code), this));
        }
        if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill2_code))
        {
            DragonuteLancerSkillAction2State skillAction2 = new DragonuteLancerSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillAction2);
            skillAction2.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill2_code),
                GameUtil.GetBuffs((int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill2_code), this));
        }
        if (IsVaildSkillCode(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill3_code))
        {
            DragonuteLancerSkillAction3State skillAction3 = new DragonuteLancerSkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillAction3);
            skillAction3.SetActionValue(GetSkillInfo(OBTARIX.DataTableKeyName.monster_skill3_code),
                GameUtil.GetBuffs((int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, OBTARIX.DataTableKeyName.monster_skill3_code), this));
        }

        // 공격딜레이
        DragonuteLancerAttackDelayState attackDelay = new DragonuteLancerAttackDelayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelay);

        // 몬스터 피격
        DragonuteLancerDamagedState damaged = new DragonuteLancerDamagedState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, damaged);

        // 몬스터 넉백
        DragonuteLancerKnockBackState knockBack = new DragonuteLancerKnockBackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBack);

        // 몬스터 스턴
        DragonuteLancerStunState stun = new DragonuteLancerStunState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStun, stun);

        // 강제 원위치
        DragonuteLancerReturnToSpawnPosState returnToSpawnPos = new DragonuteLancerReturnToSpawnPosState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPos);

        // 몬스터 죽음
        DragonuteLancerDieState die = new DragonuteLancerDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, die);

        // 다음 행동
        DragonuteLancerNextActionThinkState nextActionThinkState = new DragonuteLancerNextActionThinkState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);

        MonsterMagnetState magnet = new MonsterMagnetState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnet);

        MonsterStoneState stone = new MonsterStoneState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStone, stone);

        MonsterFrozenState frozen = new MonsterFrozenState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozen);

        MonsterFearState fear = new MonsterFearState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorFear, fear);

        MonsterSleepState sleep = new MonsterSleepState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorSleep, sleep);

        // Chase uses the Obdenia chase state rather than a lancer-specific one.
        ObdeniaMonsterChaseState chase = new ObdeniaMonsterChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorChase, chase);

        MonsterDetourChaseState detourchase = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourchase);

        // Registers the ready-order state that ChangeState enters at the end.
        ObdeniaMonsterReadyOrderState readyOrder = new ObdeniaMonsterReadyOrderState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, readyOrder);

        MonsterArmorBreaked armorBreak = new MonsterArmorBreaked(this);
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreak);

        // Called last so that every state, including ReadyOrder, is registered before the first
        // transition. Subclasses that call base first add their states after this.
        ChangeState(Constants.ObjectState.ActorReadyOrder);
    }
    #endregion

    protected override float GetHpbarRatio()
    {
        // An HP bar ratio of 0.7, the same as DragonuteLord.
        return 0.7f;
    }

    public override string GetSkillAnimationName(int skillNum)
    {
        string ret = string.Empty;
        // Skill numbers 1 to 3 map to _atk01 to _atk03. Any other number, including 4, yields an
        // empty string.
        switch (skillNum)
        {
            case 1: ret = _atk01; break;
            case 2: ret = _atk02; break;
            case 3: ret = _atk03; break;
        }

        return ret;
    }
    #endregion
}
