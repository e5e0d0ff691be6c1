/*
 * Builds a Drake actor on ObdeniaMonsterRootBase. It resolves effect keys through DrakeEffect and
 * sets its radius, height, nav-agent radius and damage sound. It loads drake animation clips onto
 * its mesh and registers its state table. The shadow and elite effect are created or switched off
 * hidden during mesh setup; ObdeniaDrakeReadyOrderState turns them on. The table uses ObdeniaDrake
 * chase and ready-order states. It starts in ready-order when IsNoDirection is true, and otherwise
 * in ActorStart.
 */
using UnityEngine;
using OBTARIX;

/// <summary>
/// 관전 모드에서 사용하는 드레이크(자동으로 AI 처리를 하지 않고 데이터 통신으로 처리한다.)
/// </summary>
public class ObdeniaDrake : ObdeniaMonsterRootBase
{
	public ObdeniaDrake() : base()
	{
	}
    
    /// <summary>
    /// DrakeEffect is asked first, with a flag for whether the Elite bit is set. Only a positive
    /// key is used; zero or below falls back to the base lookup.
    /// </summary>
    public override int GetEffectPathKey(string effectName)
    {
        int key = DrakeEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Elite));
        if(0 < key)
        {
            return key;
        }

        return base.GetEffectPathKey(effectName);
    }
    
    #region 액터 정보 가져오기
    public override float _Radius
    { 
        get
        { 
            // Computed on every read by GameUtil.GetRadius from a fixed factor and this actor.
            return GameUtil.GetRadius(0.016f, this);
        }
    }
	
    protected override void SetTypes()
    {
        // Marks the actor Normal and Monster, ORed onto whatever bits are already set.
        _ExistType |= Constants.ActorExistType.Normal;
        _ExistType |= Constants.ActorExistType.Monster;
    }
    #endregion 액터 정보 가져오기

    #region 오버라이딩 함수

    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        // Without a mesh object the method stops here, so the shadow, elite effect and animation
        // controller are not set up.
        if(null == _PartsController._MeshObject)
        {
            return;
        }
		
		// The shadow is created hidden and shown later by the ready-order state.
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject);
		if(_Shadow != null)
		{
			_Shadow.SetActive(false);
		}
        
        // The elite effect is also hidden here and reactivated in the ready-order state.
        if(null != _eliteEffect)
        {
            _eliteEffect._RootObject.gameObject.SetActive(false);
        }

        // Reuses an animation controller already on the mesh, and adds one only when none is
        // found.
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        if(_AnimationController == null)
        {
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        }

        #region 애니메이션 클립 이름 설정
        // Clips are looked up with the drake_ prefix under the Monster/Drake/Animation folder of
        // Characters.
        _AnimationController.Initialize(this, "drake_", "Characters/" + "Monster/Drake/Animation/");
        #endregion 애니메이션 클립 이름 설정
    }
    
    public override void InitActorParameter()
    {
        base.InitActorParameter();
        
        // Uses the fixed key from the static GetDamageSoundPathKey.
        _damageSoundPathKey = GetDamageSoundPathKey();
        
        // Height scales linearly with _Scale; for example, _Scale 2 gives 0.053.
        _Height = 0.0265f * _Scale;
    }

    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();
        _NavAgentController.radius = GameUtil.GetRadius(0.005f, this);  // 이렇게 구하는 이유는 agent의 displaystep에 보여지는 radius때문에 그런다.
    }
    
    /// <summary>
    /// Static, so the same key can be read without an instance.
    /// </summary>
    public static int GetDamageSoundPathKey()
    {
       return 455403;
    }

    /// <summary>
    /// Unlike Drake_Elite, this table registers no skill-0 state and no boss-intro state. It adds
    /// ActorReadyOrder with an ObdeniaDrake-specific chase state.
    /// </summary>
    public override void InitStateMachine()
    {
        // global state
        _StateMachine.SetGlobalState(new DrakeGlobalState(this));

        // state machine
        DrakeStartState start = new DrakeStartState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStart, start);

        DrakeIdleState idle = new DrakeIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, idle);

        DrakePrepareCombatState prepareCombat = new DrakePrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombat);

        DrakeMoveToPositionState moveToPosition = new DrakeMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPosition);
        
         // 스킬 사용
        if(IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {
            // Each skill state is registered only when its code is valid, and receives the skill's
            // info plus buffs built from the same code.
            DrakeSkillActionState skillAction = new DrakeSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillAction);
            skillAction.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
        }

        if(IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            DrakeSkillAction2State skillAction2 = new DrakeSkillAction2State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillAction2);
            skillAction2.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
        }

        if(IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
        {
            DrakeSkillAction3State skillAction3 = new DrakeSkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillAction3);
            skillAction3.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
        }

        if(IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
        {
            DrakeSkillAction4State skillAction4 = new DrakeSkillAction4State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, skillAction4);
            skillAction4.SetActionValue(GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this));
        }

        DrakeAttackDelayState attackDelay = new DrakeAttackDelayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelay);

        DrakeDamagedState damaged = new DrakeDamagedState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, damaged);

        DrakeKnockBackState knockback = new DrakeKnockBackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockback);

        DrakeStunState stun = new DrakeStunState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStun, stun);

        DrakeReturnToSpawnPosState returnPosition = new DrakeReturnToSpawnPosState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnPosition);

        DrakeDieState die = new DrakeDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, die);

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

        DrakeNextActionThinkState nextActionThink = new DrakeNextActionThinkState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThink);

        // This chase state is the ObdeniaDrake version; Drake_Elite uses DrakeChaseState.
        ObdeniaDrakeChaseState chase = new ObdeniaDrakeChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorChase, chase);

        MonsterDetourChaseState detourChase = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChase);

        ObdeniaDrakeReadyOrderState readyOrder = new ObdeniaDrakeReadyOrderState(this);
        // The ready-order state turns on the shadow and elite effect that mesh setup left hidden.
        _StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, readyOrder);
        
        // 보스일 경우 아머브레이크 상테를 사용한다.
        MonsterArmorBreaked armorBreaked = new MonsterArmorBreaked(this);
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreaked);

        // Every state is registered before this choice, so either start state can reach the rest
        // of the table.
        if(IsNoDirection())
			ChangeState(Constants.ObjectState.ActorReadyOrder);
		else
			ChangeState(Constants.ObjectState.ActorStart);
    }
    
    protected override float GetHpbarRatio()
    {
        // A fixed ratio of 0.7, returned regardless of scale or type.
        return 0.7f;
    }

    /// <summary>
    /// 애니메이션 이름을 각 스킬에 맞는 애니메이션으로 바꿈.
    /// </summary>    
    public override string GetSkillAnimationName(int skillNum)
    {
        // Maps 1 to 4 onto _atk01 through _atk04. Any other number, including 0, returns an empty
        // string. The skill states append suffixes to the result; for example, skill 3 plays the
        // _atk03 value followed by _start.
        string name = string.Empty;
        switch(skillNum)
        {
        case 1:
            name = _atk01;
            break;
        case 2:
            name = _atk02;
            break;
        case 3:
            name = _atk03;
            break;
        case 4:
            name = _atk04;
            break;
        }

        return name;
    }
        
    #endregion 오버라이딩 함수
}
