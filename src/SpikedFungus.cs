/*
 * Sets up one monster actor: it adds its type flags, sizes its nav agent, sets its damage sound
 * key and height, attaches a shadow and an animation controller to the mesh object, and registers
 * its states. It then enters either Idle or Start. Effect keys come from the SpikedFungusEffect
 * tables first and fall back to the base class only when the tables give 0. Skill animation names
 * are chosen by skill number, and skills 3 and 4 have boss variants.
 */
using UnityEngine;




/// <summary> 스파이크 피칸
/// </summary>
public class SpikedFungus : MonsterRootBase
{
	/// <summary>
	/// The SpikedFungusEffect table to search is chosen by whether GameUtil.IsMarked reports
	/// _ExistType marked for 10. A result of 0 means the name is in neither table, so only then
	/// does the base lookup decide the key.
	/// </summary>
	public override int GetEffectPathKey(string effectName)
	{
		int nReturn = SpikedFungusEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, 10));
		if(nReturn > 0)
		{
			return nReturn;
		}
		
		return base.GetEffectPathKey(effectName);
	}
	
	/// <summary>
	/// The flags are ORed in, so any bits already set on _ExistType are kept.
	/// </summary>
	protected override void SetTypes()
	{
		_ExistType |= Constants.ActorExistType.Normal;
		_ExistType |= Constants.ActorExistType.Monster;
	}	
	
	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
		// The value passed in is 1.2 × 0.005 = 0.006, and GameUtil.GetRadius turns it into the
		// agent radius for this actor.
		_NavAgentController.radius = GameUtil.GetRadius(1.2f*0.005f, this);
	}	
	
	
	/// <summary> 속성 정보들 초기화
	/// </summary>
	public override void InitActorParameter()
	{
		base.InitActorParameter();

		// This is the same fixed key that the static GetDamageSoundPathKey hands to callers that
		// have no instance.
		_damageSoundPathKey = SpikedFungus.GetDamageSoundPathKey(); 

		// Height grows linearly with scale. For example, a _Scale of 2 gives 0.017.
		_Height = 0.0085f * _Scale;
	}
	public static int GetDamageSoundPathKey()
	{
		return 455400;
	}
	
	/// <summary> MeshObject 컴포넌트 초기화
	/// </summary>
    public override void InitMeshObjectComponent()
    {
		base.InitMeshObjectComponent();
		
		// When the base call leaves no mesh object, this method sets up no shadow and no animation
		// controller.
		if (null == _PartsController._MeshObject)
		{
			return;	
		}
									
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1.33f, 0f, Constants.ShadowType.Default);
		
		// An AnimationControllerBase already on the mesh object is reused, and one is added only
		// when none is found, so this code never attaches a second one.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		
		if(null == _AnimationController)
		{
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}	
		
		// The folder passed is "Characters/Monster/spikedfungus/Animation/", and clip names use
		// the "spikedfungus_" prefix.
		_AnimationController.Initialize(this, "spikedfungus_", "Characters/" + "Monster/spikedfungus" + "/Animation/");
    }
	
	
	
	/// <summary> 상태 초기화
	/// </summary>
	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new SpikedFungusGlobalState(this));
		
        // 시작
		SpikedFungusStartState StartState = new SpikedFungusStartState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStart, StartState);
		
		// 한가함
		SpikedFungusIdleState IdleState = new SpikedFungusIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, IdleState);
		
		//// 배회
		SpikedFungusPatrolState PatrolState = new SpikedFungusPatrolState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPatrol, PatrolState);

		// 전투준비
		SpikedFungusPrepareCombatState PrepareCombatState = new SpikedFungusPrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, PrepareCombatState);

		///// 추적
		SpikedFungusChaseState ChaseState = new SpikedFungusChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorChase, ChaseState);
		
		MonsterDetourChaseState DetourChaseState = new MonsterDetourChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDetourChase, DetourChaseState);
	
		// 목표위치 이동
		SpikedFungusMoveToPositionState MoveToPositionState = new SpikedFungusMoveToPositionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, MoveToPositionState);
		
		// 스킬1 공격 	
		if(true == IsVaildSkillCode((int)_ObjectCode, "monster_skill1_code"))
		{
			// Each of the five skill states is registered only when IsVaildSkillCode accepts its
			// column. It then receives an object array holding the skill info and the buffs built
			// from that same data-table column.
			SpikedFungusSkillActionState SkillActionState = new SpikedFungusSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, SkillActionState);		
			SkillActionState.SetActionValue(new object[]{GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this)});	
		}		
					
		// 스킬2 
		if(true == IsVaildSkillCode((int)_ObjectCode, "monster_skill2_code"))
		{
			SpikedFungusSkillAction2State SkillAction2State = new SpikedFungusSkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, SkillAction2State);	
			SkillAction2State.SetActionValue(new object[]{GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this)});
		}
		
		// 스킬3 
		if(true == IsVaildSkillCode((int)_ObjectCode, "monster_skill3_code"))
		{
			SpikedFungusSkillAction3State SkillAction3State = new SpikedFungusSkillAction3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, SkillAction3State);
			SkillAction3State.SetActionValue(new object[]{GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this)});
		}

		// 스킬4 
		if(true == IsVaildSkillCode((int)_ObjectCode, "monster_skill4_code"))
		{
			SpikedFungusSkillAction4State SkillAction4State = new SpikedFungusSkillAction4State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, SkillAction4State);
			SkillAction4State.SetActionValue(new object[]{GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this)});
		}  
		
		// 스킬5 
		if(true == IsVaildSkillCode((int)_ObjectCode, "monster_skill5_code"))
		{
			SpikedFungusSkillAction5State SkillAction5State = new SpikedFungusSkillAction5State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction5, SkillAction5State);
			SkillAction5State.SetActionValue(new object[]{GetSkillInfo("monster_skill5_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill5_code"), this)});
		}    			
			
		//// 공격 딜레이
		SpikedFungusAttackDelayState AttackDelayState = new SpikedFungusAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, AttackDelayState);
		
		//// 피격
		SpikedFungusDamagedState DamagedState = new SpikedFungusDamagedState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, DamagedState);
		
		//// 피격 넉백
		SpikedFungusKnockBackState KnockBackState = new SpikedFungusKnockBackState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, KnockBackState);	
		
		//// 기절
		SpikedFungusStunState StunState = new SpikedFungusStunState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStun, StunState);
		
		///// 선공시 안정위치 돌아가기
		SpikedFungusReturnToSpawnPosState ReturnToSpawnPosState = new SpikedFungusReturnToSpawnPosState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, ReturnToSpawnPosState);
						
		//// 죽음
		SpikedFungusDieState DieState = new SpikedFungusDieState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDie, DieState);
		
		// 스킬1>스킬2>스킬 3..........
		SpikedFungusNextActionThinkState NextActionThinkState = new SpikedFungusNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, NextActionThinkState);
		
		//// 자석
		MonsterMagnetState MagnetState = new MonsterMagnetState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMagnet, MagnetState);
		
		//// 석화
		MonsterStoneState StoneState = new MonsterStoneState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStone, StoneState);
        
		//// 동결
		MonsterFrozenState FrozenState = new MonsterFrozenState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFrozen, FrozenState);
        
		//// 공포
		MonsterFearState FearState = new MonsterFearState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFear, FearState);
		
		// 수면
		MonsterSleepState SleepState = new MonsterSleepState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorSleep, SleepState);		
        
		//// 방어력감소
		MonsterArmorBreaked ArmorBreakedState = new MonsterArmorBreaked(this);
		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, ArmorBreakedState);
		
		// With IsNoDirection true, the intro is skipped and Idle is entered directly. The Start
		// state's Enter plays a clip through _AnimationController, and that field is assigned in
		// InitMeshObjectComponent, so that method must have run before this point.
		if(IsNoDirection() == true)
		{
			ChangeState(Constants.ObjectState.ActorIdle, true);
		}
		else
		{
        	ChangeState(Constants.ObjectState.ActorStart, true);
		}
	}	
	
	
	protected override float GetHpbarRatio()
	{
		return 0.7f;
	}

	public override string GetSkillAnimationName(int skillNum)
	{
		string sReturn = string.Empty;

		// Boss status here is read from the ActorExistType.Boss flag. Only skills 3 and 4 use it:
		// a boss gets "atk03_boss" or "atk02_boss" instead. Skill 4 on a non-boss returns the same
		// clip as skill 2, and any number outside 1 to 5 returns an empty string.
		bool isBoss = GameUtil.IsMarked((int)(_ExistType), (int)Constants.ActorExistType.Boss);			
		switch(skillNum) 
		{
		case 1:
			sReturn = MonsterRootBase._atk01;
			break;
		case 2:
            sReturn = MonsterRootBase._atk02;			
			break;
		case 3:
			if(!isBoss)
				sReturn = MonsterRootBase._atk03;
			else
				sReturn = "atk03_boss";
			break;
		case 4:
			if(!isBoss)
				sReturn = MonsterRootBase._atk02;
			else
				sReturn = "atk02_boss";
			break;
		case 5:
			sReturn = "atk05";
			break;
		}	

		return sReturn;
	}
}
