/*
 * Harpy monster actor on the Obdenia monster base: it sets Normal and Monster flags, a scale-based
 * radius and height, nav radius, damage sound, shadow and animation controller, then builds its
 * state machine. Effect lookups try HarpyEffect first and fall back to the base. Its state machine
 * combines Harpy skill, delay, damage and death states with Obdenia chase and ready-order states,
 * and starts in ReadyOrder rather than Idle. Skill numbers 1 to 3 map to the shared
 * MonsterRootBase attack names, which HarpySkillAction2State extends with phase suffixes.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// ObdeniaHarpy 클래스
/// </summary>
public class ObdeniaHarpy : ObdeniaMonsterRootBase
{
    /// <summary> 그림자 게임오브젝트 </summary>
    public GameObject _shadowObject = null;

    public ObdeniaHarpy()
        : base()
    { 
      
    }
    
    public override int GetEffectPathKey(string effectName)
    {
        //몬스터 전용 Effect 먼저 검사
        int effectPathKey2 = HarpyEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, 10));
        if (0 < effectPathKey2)
            return effectPathKey2;

        return base.GetEffectPathKey(effectName);
    }

    public override float _Radius
    {
        get 
        {
            // Radius grows with scale, e.g. scale 50 gives 0.5; HarpySkillAction2State places each
            // atk02_hit effect this far from the owner toward the target.
            return (0.01f * _Scale);
        }
    }  

    protected override void SetTypes()
    {
        _ExistType |= Constants.ActorExistType.Normal;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    public override void InitActorParameter()
    {
        base.InitActorParameter();
        _damageSoundPathKey = GetDamageSoundPathKey();
        // Height is 0.018 × _Scale, set after base init so it replaces any base value; scale 50
        // gives 0.9.
        _Height = 0.018f * _Scale;
    }

    public static int GetDamageSoundPathKey()
    {
        return 455401;
    }

    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();
        // Overwrites the base nav radius with GetRadius applied to 0.004 for this actor, separate
        // from the _Radius property above.
        _NavAgentController.radius = GameUtil.GetRadius(0.004f, this);
    }

    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();
        // No mesh object means no shadow and no animation controller is set up here.
        if (_PartsController._MeshObject == null) return;

        //그림자        
        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(this.gameObject, 1f, 0f, Constants.ShadowType.Default);

        //AnimationControllerBase
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        // Get-or-add keeps a single AnimationControllerBase on the mesh.
        if (_AnimationController == null)
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

        string animPrefix = "harpy_";
        string animPath = "Characters/" + "Monster/Harpy/Animation/";
        // Initialized with the "harpy_" prefix and the joined path
        // "Characters/Monster/Harpy/Animation/".
        _AnimationController.Initialize(this, animPrefix, animPath);
    }

    /// <summary>
    /// StateMachine 초기화
    /// </summary>
    public override void InitStateMachine()
    {
        //////////////////////////////////////////////////////////////////////////////////
        //글로벌 상태 설정
        _StateMachine.SetGlobalState(new HarpyGlobalState(this));


        //////////////////////////////////////////////////////////////////////////////////
        //상태 등록
        //  기반
        HarpyIdleState idleState = new HarpyIdleState(this);                                //대기 상태
        // Unlike Hellhound, no ActorPatrol state is registered; the base set is idle,
        // prepare-combat and move-to-position.
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);
        
        HarpyPrepareCombatState prepareCombatState = new HarpyPrepareCombatState(this);     //전투준비 상태
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);
       
        HarpyMoveToPositionState moveToPosState = new HarpyMoveToPositionState(this);       //이동 상태
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPosState);

        //  스킬 액션        
        if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {
            HarpySkillActionState skillAction1State = new HarpySkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillAction1State);

            // Each skill state gets its skill info plus a buff list built from the data table's
            // raw skill code cast to int; a skill without a valid code gets no state.
            skillAction1State.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));

        }

        //0번째 스킬
        if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            HarpySkillAction2State skillAction2State = new HarpySkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillAction2State);
            // HarpySkillAction2State reads only the first argument, and only when it is a positive
            // float, scaling it by 0.01 into its max range, e.g. 500 becomes 5.
            skillAction2State.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
        }

        //1번째 스킬
        if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
        {
            HarpySkillAction3State skillAction3State = new HarpySkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillAction3State);
            // HarpySkillAction3State clones these buffs on each Attack animation event and hands
            // them to ObjectManager for distribution.
            skillAction3State.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
        }        

        HarpyAttackDelayState attackDelayState = new HarpyAttackDelayState(this);           //공격 지연 상태
        // ActorAttackDelay is where HarpySkillAction2State goes once its end phase finishes.
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);

        HarpyDamagedState damagedState = new HarpyDamagedState(this);                       //피격
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);

        HarpyKnockBackState knockBackState = new HarpyKnockBackState(this);                 //넉백 상태
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);

        HarpyStunState stunState = new HarpyStunState(this);                                //기절 상태
        _StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);

        HarpyReturnToSpawnPosState returnToSpawnPosState = new HarpyReturnToSpawnPosState(this); //스폰위치 복귀
        _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPosState);

        HarpyDieState dieState = new HarpyDieState(this);                                   //죽음
        _StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);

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
        

        //////////////////////////////////////////////////////////////////////////////////
        //반응형 Harpy
        HarpyNextActionThinkState nextActionThinkState = new HarpyNextActionThinkState(this);
        // HarpySkillAction2State switches here when the target point is beyond its range and the
        // owner is not playing by order.
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);

        //////////////////////////////////////////////////////////////////////////////
        //  추적
        ObdeniaHarpyChaseState chaseState = new ObdeniaHarpyChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);

        // 장애물 돌아서 가기
        MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);

        //  ReadyOrder
        ObdeniaMonsterReadyOrderState readyOrderState = new ObdeniaMonsterReadyOrderState(this);
        // Also the fallback from HarpySkillAction2State when IsPlayingByOrder is true, and the
        // initial state set at the end of this method.
        _StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, readyOrderState);

        //  방어구 파괴
        MonsterArmorBreaked armorBreak = new MonsterArmorBreaked(this);
        // ChangeState to ActorReadyOrder comes after all AddState calls, so the start state and
        // every fallback target are registered first.
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreak);


        //////////////////////////////////////////////////////////////////////////////////
        //초기 상태는 ReadyOrderState
        ChangeState(Constants.ObjectState.ActorReadyOrder, true); 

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
        // Any skill number other than 1, 2 or 3 gives string.Empty.
        switch (skillNum)
        {
            case 1:
                // These shared names are the stems HarpySkillAction2State extends with "_start",
                // "_loop" and "_end", or their "_boss" forms for elites.
                r = MonsterRootBase._atk01;
                break;
            case 2:
                r = MonsterRootBase._atk02;
                break;
            case 3:
                r = MonsterRootBase._atk03;
                break;
        }
        return r;
    }
}
