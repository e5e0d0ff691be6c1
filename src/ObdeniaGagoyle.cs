/*
 * Obdenia version of the Gagoyle monster, typed Normal and Monster. It looks effect names up in
 * GagoyleEffect, choosing the table by whether its own type bits include Boss, and falls back to
 * the base lookup. InitMeshObjectComponent attaches a shadow and an animation controller to the
 * mesh. InitStateMachine registers the global state and every behaviour state, adds skill states 1
 * to 4 only for skill codes the data table holds, and then enters ReadyOrder or Start. Skill
 * numbers map to attack animations, with skill 4 reusing the first attack animation.
 */
using UnityEngine;
using Hospital;
using OBTARIX;
using Cjson;

public class ObdeniaGagoyle : ObdeniaMonsterRootBase
{
	public int attackCount = 0;
	
	public ObdeniaGagoyle()
	{
	}
	
	/// <summary>
	/// Any key of 0 or less falls back to the base lookup, which includes a name GagoyleEffect does
	/// not know. Neither this class's SetTypes nor the elite subclass sets the Boss bit, so the
	/// boss table is read only when that bit is set elsewhere.
	/// </summary>
	public override int GetEffectPathKey (string effectName)
	{
		int key = GagoyleEffect.GetEffectPathKey(effectName,
		                                               GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Boss));
		if(0 < key)
			return key;
		else
			return base.GetEffectPathKey(effectName);
	}
	
	public static ObdeniaGagoyle create(string objectName, Transform parent,
	                              Vector3 localPosition, Vector3 localScale)
	{
		// Thin factory that only fixes the type argument of ObjectBase.Create.
		ObdeniaGagoyle actor = ObjectBase.Create<ObdeniaGagoyle>(objectName, parent, localPosition, localScale);
		return actor;
	}
	
	protected override void SetTypes ()
	{
		// The bits are OR-ed into _ExistType, so any bits already set there remain.
		_ExistType |= Constants.ActorExistType.Normal;
		_ExistType |= Constants.ActorExistType.Monster;
	}
	
	public static int GetDamageSoundPathKey()
	{
		// Fixed key that InitActorParameter stores as this monster's damage sound.
		return 455402; //사운드 종류
	}
	
	protected override void InitNavMeshAgent ()
	{
		base.InitNavMeshAgent();
		// Set after base.InitNavMeshAgent, so this radius replaces any radius set there.
		_NavAgentController.radius = GameUtil.GetRadius(0.01f, this);
	}
	
	public override void InitActorParameter ()
	{
		base.InitActorParameter();
		
		_damageSoundPathKey = GetDamageSoundPathKey();
		// Height scales with _Scale, for example 0.036 at scale 2. The stun effect offset reads
		// this value.
		_Height = (0.018f) * _Scale;
	}
	
	public override void InitMeshObjectComponent ()
	{
		base.InitMeshObjectComponent();
		
		// Without a mesh, neither a shadow nor an animation controller is set up, and
		// _AnimationController keeps whatever value it had.
		if(_PartsController._MeshObject == null)
			return;
				
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 2.5f, 0);
		
		// An existing controller on the mesh is reused, and one is added only when it is missing,
		// so the mesh never gets two.
		_AnimationController = (AnimationControllerBase)(
			_PartsController._MeshObject.GetComponent<AnimationControllerBase>()
		);
		
		if(_AnimationController == null)
		_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		
		string assetBundleName = "gagoyle_";
		_AnimationController.Initialize(this,
		                                assetBundleName,
		                                "Characters/" + "Monster/gagoyle/Animation/");
	}
	
	
	//state
	public override void InitStateMachine ()
	{
		_StateMachine.SetGlobalState(new GagoyleGlobalState(this));
		
		// ActorStart is added only when absent, so a subclass that registers its own start state
		// before calling this method keeps it; ObdeniaGagoyle_Elite relies on this.
		if(_StateMachine.IsExistKey(Constants.ObjectState.ActorStart) == false)
		{
			GagoyleStartState startState = new GagoyleStartState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorStart, startState);
		}
		
		GagoyleIdleState idleState = new GagoyleIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);
		
		GagoylePatrolState patrolState = new GagoylePatrolState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);
		
		GagoylePrepareCombatState prepareCombatState = new GagoylePrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);
		
		GagoyleMoveToPositionState moveToPositionState = new GagoyleMoveToPositionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);
		
		GagoyleNextActionThinkState nextActionThink = new GagoyleNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThink);
		
		// Each skill state is added only when IsVaildSkillCode accepts the code. Its action value
		// is the skill info plus the buffs built from the same skill code row.
		if(IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			GagoyleSkillActionState skillActionState = new GagoyleSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillActionState);
			skillActionState.SetActionValue(new object[]{GetSkillInfo("monster_skill1_code"),
						GameUtil.GetBuffs((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"),
						this)});
		}
		
		
		if(IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			GagoyleSkillAction2State skillAction2State = new GagoyleSkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillAction2State);
			skillAction2State.SetActionValue(new object[]{GetSkillInfo("monster_skill2_code"),
						GameUtil.GetBuffs((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"),
						this)});
		}
		
		if(IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			GagoyleSkillAction3State skillAction3State = new GagoyleSkillAction3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillAction3State);
			skillAction3State.SetActionValue(new object[]{GetSkillInfo("monster_skill3_code"),
						GameUtil.GetBuffs((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"),
						this)});
		}
		
		if(IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
		{
			GagoyleSkillAction4State skillAction4State = new GagoyleSkillAction4State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, skillAction4State);
			skillAction4State.SetActionValue(new object[]{GetSkillInfo("monster_skill4_code"),
						GameUtil.GetBuffs((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"),
						this)});
		}
		
		//기본공격 끝나고 잠시 쉬는 구간
		GagoyleAttackDelayState attackDelayState = new GagoyleAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);
		
		GagoyleDamagedState damagedState = new GagoyleDamagedState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);
		
		GagoyleReturnToSpawnPosState returnPositionState = new GagoyleReturnToSpawnPosState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnPositionState);
		
		GagoyleStunState stunState = new GagoyleStunState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);
		
		GagoyleKnockBackState knockBackState = new GagoyleKnockBackState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);
		
		GagoyleDieState dieState = new GagoyleDieState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);
		
		MonsterMagnetState magnetState = new MonsterMagnetState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnetState);
		
		MonsterStoneState stoneState = new MonsterStoneState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStone, stoneState);
		
		MonsterFrozenState frozenState = new MonsterFrozenState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozenState);
		
		MonsterFearState fearState = new MonsterFearState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFear, fearState);
		
		MonsterSleepState sleepState = new MonsterSleepState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorSleep, sleepState);
		
		ObdeniaGagoyleChaseState chaseState = new ObdeniaGagoyleChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);
		
		MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);
		
		ObdeniaMonsterReadyOrderState readyOrderState = new ObdeniaMonsterReadyOrderState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, readyOrderState);
		
		MonsterArmorBreaked breakState = new MonsterArmorBreaked(this);
		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, breakState);
		
		// The state change comes after every registration here. A subclass that adds states after
		// calling this method adds them after the initial state has already been entered.
		if(IsNoDirection())
		{
			ChangeState(Constants.ObjectState.ActorReadyOrder, true);
			return;
		}
		
		ChangeState(Constants.ObjectState.ActorStart, true);
	}
	
	protected override float GetHpbarRatio ()
	{
		// Fixed ratio passed to the base HP bar handling for this monster.
		return 0.7f;
	}
	
	public override string GetSkillAnimationName (int skillNum)
	{
		// Any skill number other than 1 to 4 returns the empty string. Skill 4 reuses the first
		// attack animation, just as its state reuses skill 1's casting effect.
		string attackAnimName = string.Empty;
		switch(skillNum)
		{
		case 1:
			attackAnimName = MonsterRootBase._atk01;
			break;
		case 2:
			attackAnimName = MonsterRootBase._atk02;
			break;
		case 3:
			attackAnimName = MonsterRootBase._atk03;
			break;
		case 4:
			attackAnimName = MonsterRootBase._atk01;
			break;
		}
		return attackAnimName;
	}
}
