/*
 * Defines the regular dragonute minion monster on top of MonsterRootBase. It sets its type flags,
 * effect and damage-sound keys, nav radius, height, shadow and animation controller, and it builds
 * the state machine. GetEffectPathKey first asks DragonuteMinionEffect, using the exist-type flags
 * to pick the boss or normal table, and falls back to the base class when that lookup gives 0.
 * InitStateMachine registers one state per ObjectState, adds skill states 1 to 3 only for skill
 * codes the data table accepts, and ends by switching to ActorIdle. DragonuteMinion_Elite derives
 * from this class and reuses these steps.
 */
using UnityEngine;

public class DragonuteMinion : MonsterRootBase
{
	/// <summary>
	/// The boss flag is whether GameUtil.IsMarked finds 10 in the exist-type flags. A name missing
	/// from the table yields 0, and the positive test then sends it to the base lookup. For
	/// example, "atk02_blade" gives 1114 from the normal table or 1111 from the boss table, while
	/// an unknown name reaches base.GetEffectPathKey.
	/// </summary>
	public override int GetEffectPathKey(string effectName)
	{
		int pathKey = DragonuteMinionEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)this._ExistType, 10));
		if (0 < pathKey)
		{
			return pathKey;
		}
		return base.GetEffectPathKey(effectName);
	}

	/// <summary>
	/// ORs Normal and Monster into _ExistType without clearing earlier bits. The elite subclass
	/// overrides this to set Elite and Monster, and it does not call this method.
	/// </summary>
	protected override void SetTypes()
	{
		this._ExistType |= Constants.ActorExistType.Normal;
		this._ExistType |= Constants.ActorExistType.Monster;
	}

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		// Without a mesh object there is nothing to attach an animation controller to, so the
		// shadow and animation setup are both skipped.
		if (this._PartsController._MeshObject == null)
		{
			return;
		}
		this._Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(base.gameObject, 1.3f, 0f, Constants.ShadowType.Default);
		// Reuses an AnimationControllerBase already on the mesh and adds one only when none is
		// found, so repeated calls do not stack controllers.
		this._AnimationController = this._PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if (this._AnimationController == null)
		{
			this._AnimationController = this._PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}
		// The concatenated path is "SP/Characters/Monster/dragonute_minion/Animation/".
		this._AnimationController.Initialize(this, "kobold_soldier_", "SP/" + "Characters/" + "Monster/" + "dragonute_minion" + "/" + "Animation" + "/");
	}

	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
		// Runs after base setup, so this radius replaces any radius the base assigned.
		// GameUtil.GetRadius derives it from 0.005 and this actor.
		this._NavAgentController.radius = GameUtil.GetRadius(0.005f, this);
	}

	public override void InitActorParameter()
	{
		base.InitActorParameter();
		// The key 455401 also appears in the list that DragonuteMinionSound returns.
		this._damageSoundPathKey = DragonuteMinion.GetDamageSoundPathKey();
		// Height scales linearly with _Scale: a scale of 2 gives 0.015 × 2 = 0.03.
		this._Height = 0.015f * this._Scale;
	}

	public static int GetDamageSoundPathKey()
	{
		return 455401;
	}

	public override void InitStateMachine()
	{
		// The global state is installed before any regular state is registered.
		this._StateMachine.SetGlobalState(new DragonuteMinionGlobalState(this));
		DragonuteMinionIdleState dragonuteMinionIdleState = new DragonuteMinionIdleState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorIdle, dragonuteMinionIdleState);
		DragonuteMinionPatrolState dragonuteMinionPatrolState = new DragonuteMinionPatrolState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorPatrol, dragonuteMinionPatrolState);
		DragonuteMinionPrepareCombatState dragonuteMinionPrepareCombatState = new DragonuteMinionPrepareCombatState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, dragonuteMinionPrepareCombatState);
		DragonuteMinionChaseState dragonuteMinionChaseState = new DragonuteMinionChaseState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorChase, dragonuteMinionChaseState);
		MonsterDetourChaseState monsterDetourChaseState = new MonsterDetourChaseState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorDetourChase, monsterDetourChaseState);
		DragonuteMinionMoveToPositionState dragonuteMinionMoveToPositionState = new DragonuteMinionMoveToPositionState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, dragonuteMinionMoveToPositionState);
		// Each skill state exists only when IsVaildSkillCode accepts that column of this object's
		// data row. Its action value is an array holding the skill info and the buffs that
		// GameUtil.GetBuffs builds from the same column's raw table value cast to int.
		if (base.IsVaildSkillCode(this._ObjectCode, "monster_skill1_code"))
		{
			DragonuteMinionSkillActionState dragonuteMinionSkillActionState = new DragonuteMinionSkillActionState(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction, dragonuteMinionSkillActionState);
			dragonuteMinionSkillActionState.SetActionValue(new object[]
			{
				base.GetSkillInfo("monster_skill1_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "monster_skill1_code"), this, null)
			});
		}
		if (base.IsVaildSkillCode(this._ObjectCode, "monster_skill2_code"))
		{
			DragonuteMinionSkillAction2State dragonuteMinionSkillAction2State = new DragonuteMinionSkillAction2State(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, dragonuteMinionSkillAction2State);
			dragonuteMinionSkillAction2State.SetActionValue(new object[]
			{
				base.GetSkillInfo("monster_skill2_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "monster_skill2_code"), this, null)
			});
		}
		if (base.IsVaildSkillCode(this._ObjectCode, "monster_skill3_code"))
		{
			DragonuteMinionSkillAction3State dragonuteMinionSkillAction3State = new DragonuteMinionSkillAction3State(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, dragonuteMinionSkillAction3State);
			dragonuteMinionSkillAction3State.SetActionValue(new object[]
			{
				base.GetSkillInfo("monster_skill3_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "monster_skill3_code"), this, null)
			});
		}
		// The delay, reaction, crowd-control and death states below are always added, mixing
		// minion-specific subclasses with shared Monster states.
		DragonuteMinionAttackDelayState dragonuteMinionAttackDelayState = new DragonuteMinionAttackDelayState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, dragonuteMinionAttackDelayState);
		DragonuteMinionDamagedState dragonuteMinionDamagedState = new DragonuteMinionDamagedState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorDamaged, dragonuteMinionDamagedState);
		DragonuteMinionKnockBackState dragonuteMinionKnockBackState = new DragonuteMinionKnockBackState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorKnockBack, dragonuteMinionKnockBackState);
		DragonuteMinionStunState dragonuteMinionStunState = new DragonuteMinionStunState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorStun, dragonuteMinionStunState);
		DragonuteMinionReturnToSpawnPosState dragonuteMinionReturnToSpawnPosState = new DragonuteMinionReturnToSpawnPosState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, dragonuteMinionReturnToSpawnPosState);
		DragonuteMinionDieState dragonuteMinionDieState = new DragonuteMinionDieState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorDie, dragonuteMinionDieState);
		DragonuteMinionNextActionThinkState dragonuteMinionNextActionThinkState = new DragonuteMinionNextActionThinkState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, dragonuteMinionNextActionThinkState);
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
		MonsterArmorBreaked monsterArmorBreaked = new MonsterArmorBreaked(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, monsterArmorBreaked);
		// Runs last, once every state including ActorIdle is registered. The elite subclass adds
		// its skill-0 state only after this switch has happened.
		this.ChangeState(Constants.ObjectState.ActorIdle, true, new object[0]);
	}

	protected override float GetHpbarRatio()
	{
		return 0.7f;
	}

	public override string GetSkillAnimationName(int skillNum)
	{
		// Skill numbers 1 to 3 map to the shared _atk01 to _atk03 names. Any other number, such as
		// 0 or 4, returns string.Empty.
		string result = string.Empty;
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
		}
		return result;
	}
}
