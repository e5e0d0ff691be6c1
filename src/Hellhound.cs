/*
 * Hellhound monster actor: it sets its type flags, sizes its nav agent, height and damage sound,
 * builds the shadow and animation controller on its mesh, and registers its state machine. Effect
 * lookups try the Hellhound-specific table before the base table, and skill numbers map to fixed
 * animation names. Each setup override calls the base first and then overwrites selected values,
 * so the base results are replaced rather than merged.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// Hellhound 클래스
/// </summary>
public class Hellhound : MonsterRootBase
{
    public Hellhound()
        : base()
    { 
      
    }
        
    public override int GetEffectPathKey(string effectName)
    {
        //몬스터 전용 Effect 먼저 검사
        int effectPathKey2 = HellhoundEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, 10));
        // Only positive keys count as hits, so a name missing from the Hellhound table (0) falls
        // through to the generic base lookup.
        if (0 < effectPathKey2)
            return effectPathKey2;

        return base.GetEffectPathKey(effectName);
    }

    protected override void SetTypes()
    {
        // Normal and Monster are OR'ed into the existing flags, so flags already set elsewhere
        // stay.
        _ExistType |= Constants.ActorExistType.Normal;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();
        // Overwrites whatever radius the base set; GetRadius takes the raw 0.007 together with
        // this actor.
        _NavAgentController.radius = GameUtil.GetRadius(0.007f, this);
    }

    public override void InitActorParameter()
    {
        base.InitActorParameter();
        _damageSoundPathKey = GetDamageSoundPathKey();
        // Height scales linearly with _Scale, e.g. a scale of 100 gives 0.01 × 100 = 1.
        _Height = 0.01f * _Scale;
    }

    /// <summary>
    /// Static so the key can be read without an instance; the same value is also listed among
    /// HellhoundSound's preloaded paths.
    /// </summary>
    public static int GetDamageSoundPathKey()
    {
        return 455400;
    }

    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();
        // Without a mesh object, no shadow is made and no animation controller is assigned here.
        if (_PartsController._MeshObject == null) return;

        //그림자
        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(this.gameObject, 1.8f, 0f, Constants.ShadowType.Default);


        //AnimationControllerBase
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        // Reuses an AnimationControllerBase already on the mesh and adds one only when absent, so
        // repeated setup does not add a second component.
        if (_AnimationController == null)
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

        string animPrefix = "hellhound_";
        // The two literals join into "Characters/Monster/Hellhound/Animation/", passed with the
        // prefix to the controller's Initialize.
        string animPath = "Characters/" + "Monster/Hellhound/Animation/";
        _AnimationController.Initialize(this, animPrefix, animPath);
    }

    /// <summary>
    /// StateMachine 초기화
    /// </summary>
    public override void InitStateMachine()
    {
        //////////////////////////////////////////////////////////////////////////////////
        //글로벌 상태 설정
        _StateMachine.SetGlobalState(new HellhoundGlobalState(this));


        //////////////////////////////////////////////////////////////////////////////////
        //상태 등록
        HellhoundIdleState idleState = new HellhoundIdleState(this);                                //대기 상태
        // Each state is stored under its ObjectState key, and ChangeState calls, here and in the
        // skill states, select states by these keys.
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);

        HellhoundPatrolState patrolState = new HellhoundPatrolState(this);                          //순찰 상태
        _StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);

        HellhoundPrepareCombatState prepareCombatState = new HellhoundPrepareCombatState(this);     //전투준비 상태
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);
               

        HellhoundChaseState chaseState = new HellhoundChaseState(this);                             //추적 상태
        _StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);

        // 장애물 돌아서 가기
        MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
        // The detour state is the shared monster class, not a Hellhound subclass.
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);

        HellhoundMoveToPositionState moveToPosState = new HellhoundMoveToPositionState(this);       //이동 상태
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPosState);


        //  스킬 액션                
        if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {
            // Registered only when the data table gives a valid skill1 code; otherwise no
            // ActorSkillAction state exists for this actor.
            HellhoundSkillActionState skillAction1State = new HellhoundSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillAction1State);

            // The second argument looks up the raw skill code from the data table, casts it to int
            // and turns it into this actor's buff list for the skill.
            skillAction1State.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));

        }

        //0번째 스킬
        if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            HellhoundSkillAction2State skillAction2State = new HellhoundSkillAction2State(this);
            // The skill2 code is registered under ActorSkillAction2 and the skill3 code below
            // under ActorSkillAction3, each with the same info-plus-buffs pattern.
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillAction2State);
            skillAction2State.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
        }

        //1번째 스킬
        if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
        {
            HellhoundSkillAction3State skillAction3State = new HellhoundSkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillAction3State);
            skillAction3State.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
        }
        

        HellhoundAttackDelayState attackDelayState = new HellhoundAttackDelayState(this);           //공격 지연 상태
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);

        HellhoundDamagedState damagedState = new HellhoundDamagedState(this);                       //피격
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);

        HellhoundKnockBackState knockBackState = new HellhoundKnockBackState(this);                 //넉백 상태
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);

        HellhoundStunState stunState = new HellhoundStunState(this);                                //기절 상태
        _StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);        
        
        HellhoundReturnToSpawnPosState returnToSpawnPosState = new HellhoundReturnToSpawnPosState(this); //스폰위치 복귀
        _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPosState);

        HellhoundDieState dieState = new HellhoundDieState(this);                                   //죽음
        _StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);

        HellhoundNextActionThinkState nextActionThinkState = new HellhoundNextActionThinkState(this); //반응형 Hellhound
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);


        // From here on the states are the shared Monster classes rather than Hellhound subclasses.
        MonsterMagnetState magnetState = new MonsterMagnetState(this); //당김
        _StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnetState);

        MonsterStoneState stoneState = new MonsterStoneState(this); //석화
        _StateMachine.AddState(Constants.ObjectState.ActorStone, stoneState);

        MonsterFrozenState frozenState = new MonsterFrozenState(this); //빙결
        _StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozenState);

        MonsterFearState fearState = new MonsterFearState(this);        //두려움
        _StateMachine.AddState(Constants.ObjectState.ActorFear, fearState);

        MonsterSleepState sleepState = new MonsterSleepState(this);     //수면
        _StateMachine.AddState(Constants.ObjectState.ActorSleep, sleepState);

        //  방어구 파괴
        MonsterArmorBreaked armorBreak = new MonsterArmorBreaked(this);
        // The initial ChangeState to ActorIdle follows every AddState call, so all states exist
        // before the first transition.
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreak);

        //////////////////////////////////////////////////////////////////////////////////
        //초기 상태는 IdleState
        ChangeState(Constants.ObjectState.ActorIdle, true); 

    }

    /// <summary>
    /// HP바 넘버 Y축 비율 얻기
    /// </summary>
    protected override float GetHpbarRatio()
    {
        return 0.7f;
    }

    /// <summary>
    /// 스킬 애니메이션 이름 얻기
    /// </summary>        
    public override string GetSkillAnimationName(int skillNum)
    {
        string r = string.Empty;
        // Numbers other than 1, 2 and 3, including 0, leave r as string.Empty.
        switch (skillNum)
        {
            case 1:
                r = "atk_001";
                break;
            case 2:
                r = "atk_002";
                break;
            case 3:
                r = "atk_idle_002";
                break;
        }
        return r;
    }
}
