/*
 * Defines the Obdenia dragonute lord on ObdeniaMonsterRootBase, following the minion's setup
 * pattern with its own values. Effect keys come from DragonuteLordEffect with a base fallback, the
 * damage sound is 455403, and it has its own nav radius, height, shadow and animation set, plus
 * four optional skill states. InitStateMachine installs the lord's global state, registers one
 * state per ObjectState, including the Obdenia chase and ready-order states, and finishes by
 * switching to ActorIdle. ObdeniaDragonuteLord_Elite builds on this class.
 */
using UnityEngine;

public class ObdeniaDragonuteLord : ObdeniaMonsterRootBase
{
	public override int GetEffectPathKey(string effectName)
	{
		// The boss flag comes from GameUtil.IsMarked on the exist-type flags with 10. Only a
		// positive key is returned; 0 or a negative key falls through to the base lookup.
		int pathKey = DragonuteLordEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)this._ExistType, 10));
		if (0 < pathKey)
		{
			return pathKey;
		}
		return base.GetEffectPathKey(effectName);
	}

	protected override void SetTypes()
	{
		// ORs Normal and Monster into the existing flags. The elite subclass replaces this with
		// Elite and Monster.
		this._ExistType |= Constants.ActorExistType.Normal;
		this._ExistType |= Constants.ActorExistType.Monster;
	}

	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
		// Overrides the radius that base setup assigned; GameUtil.GetRadius receives 0.012499999
		// and this actor.
		this._NavAgentController.radius = GameUtil.GetRadius(0.012499999f, this);
	}

	public override void InitActorParameter()
	{
		base.InitActorParameter();
		this._damageSoundPathKey = ObdeniaDragonuteLord.GetDamageSoundPathKey();
		// Height is 0.035 times _Scale, so a scale of 1 gives 0.035 and a scale of 2 gives 0.07.
		this._Height = 0.035f * this._Scale;
	}

	public static int GetDamageSoundPathKey()
	{
		return 455403;
	}

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		// Shadow and animation setup are skipped when the parts controller has no mesh object.
		if (this._PartsController._MeshObject == null)
		{
			return;
		}
		// The shadow is created with 3, where the minion uses 1.3.
		this._Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(base.gameObject, 3f, 0f, Constants.ShadowType.Default);
		// An AnimationControllerBase already on the mesh is reused; one is added only when none
		// exists.
		this._AnimationController = this._PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if (this._AnimationController == null)
		{
			this._AnimationController = this._PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}
		// The concatenated path is "SP/Characters/Monster/Dragonute_Lord/Animation/", and the
		// prefix is "dragonute_lord_".
		this._AnimationController.Initialize(this, "dragonute_lord_", "SP/" + "Characters/" + "Monster/" + "Dragonute_Lord" + "/" + "Animation" + "/");
	}

	public override void InitStateMachine()
	{
		// The global state is installed before the regular states are registered.
		this._StateMachine.SetGlobalState(new DragonuteLordGlobalState(this));
		DragonuteLordIdleState dragonuteLordIdleState = new DragonuteLordIdleState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorIdle, dragonuteLordIdleState);
		DragonuteLordPatrolState dragonuteLordPatrolState = new DragonuteLordPatrolState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorPatrol, dragonuteLordPatrolState);
		DragonuteLordPrepareCombatState dragonuteLordPrepareCombatState = new DragonuteLordPrepareCombatState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, dragonuteLordPrepareCombatState);
		DragonuteLordMoveToPositionState dragonuteLordMoveToPositionState = new DragonuteLordMoveToPositionState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, dragonuteLordMoveToPositionState);
		DragonuteLordNextActionThinkState dragonuteLordNextActionThinkState = new DragonuteLordNextActionThinkState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, dragonuteLordNextActionThinkState);
		// Skills 1 to 4 are each optional. A state is added only when IsVaildSkillCode accepts
		// that column, and it receives the skill info plus the buffs built from the column's raw
		// data value cast to int.
		if (base.IsVaildSkillCode(this._ObjectCode, "monster_skill1_code"))
		{
			DragonuteLordSkillActionState dragonuteLordSkillActionState = new DragonuteLordSkillActionState(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction, dragonuteLordSkillActionState);
			dragonuteLordSkillActionState.SetActionValue(new object[]
			{
				base.GetSkillInfo("monster_skill1_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "monster_skill1_code"), this, null)
			});
		}
		if (base.IsVaildSkillCode(this._ObjectCode, "monster_skill2_code"))
		{
			DragonuteLordSkillAction2State dragonuteLordSkillAction2State = new DragonuteLordSkillAction2State(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, dragonuteLordSkillAction2State);
			dragonuteLordSkillAction2State.SetActionValue(new object[]
			{
				base.GetSkillInfo("monster_skill2_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "monster_skill2_code"), this, null)
			});
		}
		if (base.IsVaildSkillCode(this._ObjectCode, "monster_skill3_code"))
		{
			DragonuteLordSkillAction3State dragonuteLordSkillAction3State = new DragonuteLordSkillAction3State(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, dragonuteLordSkillAction3State);
			dragonuteLordSkillAction3State.SetActionValue(new object[]
			{
				base.GetSkillInfo("monster_skill3_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "monster_skill3_code"), this, null)
			});
		}
		if (base.IsVaildSkillCode(this._ObjectCode, "monster_skill4_code"))
		{
			DragonuteLordSkillAction4State dragonuteLordSkillAction4State = new DragonuteLordSkillAction4State(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, dragonuteLordSkillAction4State);
			dragonuteLordSkillAction4State.SetActionValue(new object[]
			{
				base.GetSkillInfo("monster_skill4_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "monster_skill4_code"), this, null)
			});
		}
		// The remaining states are always added. Chase uses ObdeniaMonsterChaseState rather than a
		// lord-specific class, and ActorReadyOrder is registered here, although the minion has no
		// such state.
		DragonuteLordAttackDelayState dragonuteLordAttackDelayState = new DragonuteLordAttackDelayState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, dragonuteLordAttackDelayState);
		DragonuteLordDamagedState dragonuteLordDamagedState = new DragonuteLordDamagedState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorDamaged, dragonuteLordDamagedState);
		DragonuteLordReturnToSpawnPosState dragonuteLordReturnToSpawnPosState = new DragonuteLordReturnToSpawnPosState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, dragonuteLordReturnToSpawnPosState);
		DragonuteLordStunState dragonuteLordStunState = new DragonuteLordStunState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorStun, dragonuteLordStunState);
		DragonuteLordKnockBackState dragonuteLordKnockBackState = new DragonuteLordKnockBackState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorKnockBack, dragonuteLordKnockBackState);
		DragonuteLordDieState dragonuteLordDieState = new DragonuteLordDieState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorDie, dragonuteLordDieState);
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
		ObdeniaMonsterChaseState obdeniaMonsterChaseState = new ObdeniaMonsterChaseState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorChase, obdeniaMonsterChaseState);
		MonsterDetourChaseState monsterDetourChaseState = new MonsterDetourChaseState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorDetourChase, monsterDetourChaseState);
		ObdeniaMonsterReadyOrderState obdeniaMonsterReadyOrderState = new ObdeniaMonsterReadyOrderState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, obdeniaMonsterReadyOrderState);
		MonsterArmorBreaked monsterArmorBreaked = new MonsterArmorBreaked(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, monsterArmorBreaked);
		// Switches to ActorIdle only after every state is registered. The elite subclass's extra
		// states are added after this call returns.
		this.ChangeState(Constants.ObjectState.ActorIdle, true, new object[0]);
	}

	protected override float GetHpbarRatio()
	{
		return 0.7f;
	}

	public override string GetSkillAnimationName(int num)
	{
		// Skill numbers 1 to 4 map to _atk01 to _atk04. Anything else, including 0, yields
		// string.Empty.
		string result = string.Empty;
		switch (num)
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
