/// <summary>
/// Builds and configures the fire golem monster: it picks normal or boss effect keys by a mark on
/// the actor's exist type, sets up its shadow, animation controller and nav agent, derives height
/// from scale, and registers its states before entering the first one. InitStateMachine ties it
/// together: it creates the fire golem states, adds skill states only for skill codes the data
/// table marks valid, and chooses the start state or idle depending on IsNoDirection.
/// </summary>
public class Firegolem : MonsterRootBase
{
	public Firegolem()
	{
	}
	
	public override int GetEffectPathKey(string effectName)
	{
		// The IsMarked result is passed as the boss flag, choosing which table is searched; a
		// result of 0 means the name is absent there, so the base class lookup is tried instead.
		int effectPathKey = FiregolemEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)this._ExistType, 10));
		if (effectPathKey > 0)
		{
			return effectPathKey;
		}
		return base.GetEffectPathKey(effectName);
	}
	
	protected override void SetTypes()
	{
		// Flags are ORed in, keeping any bits already set.
		this._ExistType |= Constants.ActorExistType.Normal;
		this._ExistType |= Constants.ActorExistType.Monster;
	}
	
	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		// Without a mesh object there is nothing to shadow or animate, so the shadow and animation
		// controller are left unset.
		if (this._PartsController._MeshObject == null)
		{
			return;
		}
		this._Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(base.gameObject, 3.5f, 0f, Constants.ShadowType.Default);
		this._AnimationController = this._PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		// Reuses an animation controller already on the mesh and adds one only when none exists,
		// so a second call does not stack components.
		if (this._AnimationController == null)
		{
			this._AnimationController = this._PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}
		this._AnimationController.Initialize(this, "stonegolem_", "Characters/" + "Monster/firegolem/Animation/");
	}
	
	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
		// NavMeshAgent angularSpeed is in degrees per second, so the golem turns a full circle in
		// 360 / 300 = 1.2 seconds.
		this._NavAgentController.angularSpeed = 300f;
		this._NavAgentController.radius = GameUtil.GetRadius(0.01f, this);
	}
	
	public override void InitActorParameter()
	{
		base.InitActorParameter();
		this._damageSoundPathKey = Firegolem.GetDamageSoundPathKey();
		// Height scales linearly with scale: a scale of 100 gives 0.03 × 100 = 3.
		this._Height = 0.03f * this._Scale;
	}
	
	public static int GetDamageSoundPathKey()
	{
		return 455403;
	}
	
	public override void InitStateMachine()
	{
		this._StateMachine.SetGlobalState(new FiregolemGlobalState(this));
		// A start state already registered under ActorStart is kept; the fire golem start state is
		// added only when that slot is empty.
		if (!this._StateMachine.IsExistKey(Constants.ObjectState.ActorStart))
		{
			FireGolemStartState fireGolemStartState = new FireGolemStartState(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorStart, fireGolemStartState);
		}
		FiregolemIdleState firegolemIdleState = new FiregolemIdleState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorIdle, firegolemIdleState);
		FiregolemPatrolState firegolemPatrolState = new FiregolemPatrolState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorPatrol, firegolemPatrolState);
		FiregolemPrepareCombatState firegolemPrepareCombatState = new FiregolemPrepareCombatState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, firegolemPrepareCombatState);
		FiregolemMoveToPositionState firegolemMoveToPositionState = new FiregolemMoveToPositionState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, firegolemMoveToPositionState);
		FiregolemChaseState firegolemChaseState = new FiregolemChaseState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorChase, firegolemChaseState);
		MonsterDetourChaseState monsterDetourChaseState = new MonsterDetourChaseState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorDetourChase, monsterDetourChaseState);
		// Each skill state is added only when its skill code is valid, and receives through
		// SetActionValue the skill info followed by the buffs built from the same code.
		if (base.IsVaildSkillCode(this._ObjectCode, "monster_skill1_code"))
		{
			FiregolemSkillActionState firegolemSkillActionState = new FiregolemSkillActionState(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction, firegolemSkillActionState);
			firegolemSkillActionState.SetActionValue(new object[]
			{
				base.GetSkillInfo("monster_skill1_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "monster_skill1_code"), this, null)
			});
		}
		if (base.IsVaildSkillCode(this._ObjectCode, "monster_skill2_code"))
		{
			FiregolemSkillAction2State firegolemSkillAction2State = new FiregolemSkillAction2State(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, firegolemSkillAction2State);
			firegolemSkillAction2State.SetActionValue(new object[]
			{
				base.GetSkillInfo("monster_skill2_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "monster_skill2_code"), this, null)
			});
		}
		if (base.IsVaildSkillCode(this._ObjectCode, "monster_skill3_code"))
		{
			FiregolemSkillAction3State firegolemSkillAction3State = new FiregolemSkillAction3State(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, firegolemSkillAction3State);
			firegolemSkillAction3State.SetActionValue(new object[]
			{
				base.GetSkillInfo("monster_skill3_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "monster_skill3_code"), this, null)
			});
		}
		if (base.IsVaildSkillCode(this._ObjectCode, "monster_skill4_code"))
		{
			FiregolemSkillAction4State firegolemSkillAction4State = new FiregolemSkillAction4State(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, firegolemSkillAction4State);
			firegolemSkillAction4State.SetActionValue(new object[]
			{
				base.GetSkillInfo("monster_skill4_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "monster_skill4_code"), this, null)
			});
		}
		// These states are added for every fire golem, whatever its skill data.
		FiregolemAttackDelayState firegolemAttackDelayState = new FiregolemAttackDelayState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, firegolemAttackDelayState);
		FiregolemDamagedState firegolemDamagedState = new FiregolemDamagedState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorDamaged, firegolemDamagedState);
		FiregolemKnockBackState firegolemKnockBackState = new FiregolemKnockBackState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorKnockBack, firegolemKnockBackState);
		FiregolemStunState firegolemStunState = new FiregolemStunState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorStun, firegolemStunState);
		FiregolemReturnToSpawnPosState firegolemReturnToSpawnPosState = new FiregolemReturnToSpawnPosState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, firegolemReturnToSpawnPosState);
		FiregolemDieState firegolemDieState = new FiregolemDieState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorDie, firegolemDieState);
		FiregolemNextActionThinkState firegolemNextActionThinkState = new FiregolemNextActionThinkState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, firegolemNextActionThinkState);
		MonsterMagnetState monsterMagnetState = new MonsterMagnetState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorMagnet, monsterMagnetState);
		MonsterStoneState monsterStoneState = new MonsterStoneState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorStone, monsterStoneState);
		MonsterFrozenState monsterFrozenState = new MonsterFrozenState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorFrozen, monsterFrozenState);
		MonsterFearState monsterFearState = new MonsterFearState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorFear, monsterFearState);
		MonsterSleepState monsterSleepState = new MonsterSleepState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorSleep, monsterSleepState);
		// This ChangeState runs after all registrations above; a golem with no direction skips the
		// intro and starts idle, any other begins in ActorStart.
		if (base.IsNoDirection())
		{
			base.ChangeState(Constants.ObjectState.ActorIdle, true, new object[0]);
		}
		else
		{
			base.ChangeState(Constants.ObjectState.ActorStart, true, new object[0]);
		}
	}
	
	public override string GetSkillAnimationName(int skillNum)
	{
		string result = string.Empty;
		// Skill numbers 1 to 4 map to the shared attack animation names; any other number, such as
		// 0 or 5, returns an empty string.
		switch (skillNum)
		{
		case 1:
			result = MonsterRootBase._atk01;
			break;
		case 2:
			result = MonsterRootBase._atk02;
			break;
		case 3:
			result = MonsterRootBase._atk03;
			break;
		case 4:
			result = MonsterRootBase._atk04;
			break;
		}
		return result;
	}
}
