/*
 * Normal-rank monster actor. It resolves effect keys from DragonuteWizardEffect before the base
 * table. It sizes its nav agent and height from fixed constants. On mesh setup it creates a
 * shadow, an animation controller and a weapon effect on the "weapon_R" bone, and DieProcess
 * removes that effect. InitStateMachine sets a global state and registers the always-present
 * states. Skill states 1 to 4 are registered only when the data table holds a valid code for each.
 * The machine then enters idle. GetSkillAnimationName maps skill numbers 1 to 3 to the shared
 * attack clips used by the skill states.
 */
using Proj;
using UnityEngine;
using MonsterStateManager;
using ProjHelper;

public class ObdeniaDragonuteWizard : ObdeniaMonsterRootBase 
{
	/// <summary>
	/// Weapon effect created in InitMeshObjectComponent; stays null when the mesh or the "weapon_R"
	/// bone is missing.
	/// </summary>
	protected	SimpleEffect	_defaultEffect;

	public ObdeniaDragonuteWizard()
	{
	}

	public override int GetEffectPathKey(string effectName)
	{
		// The boss flag for the lookup comes from GameUtil.IsMarked on _ExistType with 10.
		int result = DragonuteWizardEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, 10));
		// Only a positive key counts as found; 0 or less falls through to the base lookup.
		if(0 < result)
			return result;

		return base.GetEffectPathKey(effectName);
	}
	
	protected override void SetTypes ()
	{
		// Flags are ORed into the existing value, so any bits already set stay set.
		_ExistType |= Constants.ActorExistType.Normal;
		_ExistType |= Constants.ActorExistType.Monster;
	}
	
	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
		
		// The agent radius is derived from 0.005 by GameUtil.GetRadius for this actor.
		_NavAgentController.radius = GameUtil.GetRadius(0.005f, this);
	}
	
	public override void InitActorParameter()
	{
		base.InitActorParameter();
		
		// Read through the static method so the key can also be obtained without an instance.
		_damageSoundPathKey = GetDamageSoundPathKey ();
		
		// Height scales with the actor: at _Scale 2 it is 0.03, and skill 4 fires from half of it.
		_Height = 0.015f * _Scale;
	}

	public static int GetDamageSoundPathKey()
	{
		return 455401;
	}
	
	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		
		// Without a mesh, the shadow, animation controller and weapon effect are all skipped.
		if(_PartsController._MeshObject == null) return;
		
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1.3f, 0.0f, Constants.ShadowType.Default);
		
		// An existing controller on the mesh is reused; one is added only when none exists.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		
		if(_AnimationController == null)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		
		// The controller gets the "dragonute_wizard_" clip prefix and the concatenated animation
		// folder path.
		_AnimationController.Initialize(this, "dragonute_wizard_", string.Concat("SP/", "Characters/", "Monster/Dragonute_Wizard/Animation/"));

		Transform weapon_R = GameUtil.FindTransformByName (transform, "weapon_R");
		
		if(weapon_R != null)
		{
			// The effect is created on the "weapon_R" bone.
			_defaultEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect (GetEffectPathKey ("lwr"), "AssetBundleCacheAutoDelete", weapon_R);
		}
    }

	public override void DieProcess()
	{
		// The effect is deleted by hash code and cleared before base.DieProcess runs.
		if(_defaultEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_defaultEffect.GetHashCode());
			_defaultEffect = null;
		}
		
		base.DieProcess ();
	}
	
	public override void InitStateMachine()
	{
		// The global state is installed before any regular state is added.
		_StateMachine.SetGlobalState (new DragonuteWizardGlobalState(this));
		
		DragonuteWizardIdleState idleState = new DragonuteWizardIdleState(this);
		
		_StateMachine.AddState (Constants.ObjectState.ActorIdle, idleState);
		
		DragonuteWizardPatrolState patrolState = new DragonuteWizardPatrolState(this);
		
		_StateMachine.AddState (Constants.ObjectState.ActorPatrol, patrolState);
		
		DragonuteWizardPrepareCombatState prepareCombatState = new DragonuteWizardPrepareCombatState(this);
		
		_StateMachine.AddState (Constants.ObjectState.ActorPrepareCombat, prepareCombatState);
		
		DragonuteWizardMoveToPositionState moveToPosState = new DragonuteWizardMoveToPositionState(this);
		
		_StateMachine.AddState (Constants.ObjectState.ActorMoveToPosition, moveToPosState);

		DragonuteWizardNextActionThinkState nextActionState = new DragonuteWizardNextActionThinkState(this);
		
		_StateMachine.AddState (Constants.ObjectState.ActorNextActionThink, nextActionState);
		
		DragonuteWizardRunAwayState runAwayState = new DragonuteWizardRunAwayState(this);
		
		_StateMachine.AddState (Constants.ObjectState.ActorRunAway, runAwayState);
		
		// Each skill state exists only when IsVaildSkillCode accepts its data-table code; missing
		// skills leave their machine slot empty.
		if(IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			DragonuteWizardSkillActionState skillProjectile = new DragonuteWizardSkillActionState(this);
			_StateMachine.AddState (Constants.ObjectState.ActorSkillAction, skillProjectile);
			// Buffs come from the integer code stored under the same skill column.
			skillProjectile.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
		}
		
		//class DragonuteWizardSkillAction2State : MonsterSkillStateBase
		if(IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			DragonuteWizardSkillAction2State skill2Projectile = new DragonuteWizardSkillAction2State(this);
			_StateMachine.AddState (Constants.ObjectState.ActorSkillAction2, skill2Projectile);
			// SetBoss is not called here, so skill 2 keeps whatever boss flag its base class
			// starts with.
			skill2Projectile.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
		}
		
		//class DragonuteWizardSkillAction3State : MonsterSkillStateBase
		if(IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			DragonuteWizardSkillAction3State skill3Projectile = new DragonuteWizardSkillAction3State(this);
			_StateMachine.AddState (Constants.ObjectState.ActorSkillAction3, skill3Projectile);
			skill3Projectile.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
		}
		
		//class DragonuteWizardSkillAction4State : MonsterSkillStateBase
		if(IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
		{
			DragonuteWizardSkillAction4State skill4Projectile = new DragonuteWizardSkillAction4State(this);
			_StateMachine.AddState (Constants.ObjectState.ActorSkillAction4, skill4Projectile);
			skill4Projectile.SetActionValue(GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this));
		}
		
		//class DragonuteWizardAttackDelayState : MonsterAttackDelayState
		DragonuteWizardAttackDelayState attackDelayState = new DragonuteWizardAttackDelayState(this);
		
		_StateMachine.AddState (Constants.ObjectState.ActorAttackDelay, attackDelayState);
		
		//class DragonuteWizardDamagedState : MonsterDamagedState
		DragonuteWizardDamagedState damagedState = new DragonuteWizardDamagedState(this);
		
		_StateMachine.AddState (Constants.ObjectState.ActorDamaged, damagedState);
		
		//class DragonuteWizardReturnToSpawnPosState : MonsterReturnToSpawnPosState
		DragonuteWizardReturnToSpawnPosState returnToSpawnPosState = new DragonuteWizardReturnToSpawnPosState(this);
		
		_StateMachine.AddState (Constants.ObjectState.ActorReturnPosition, returnToSpawnPosState);
		
		//class DragonuteWizardStunState : MonsterStunState
		DragonuteWizardStunState stunState = new DragonuteWizardStunState(this);
		
		_StateMachine.AddState (Constants.ObjectState.ActorStun, stunState);
		
		//class DragonuteWizardKnockBackState : MonsterKnockBackState
		DragonuteWizardKnockBackState knockBackState = new DragonuteWizardKnockBackState(this);
		
		_StateMachine.AddState (Constants.ObjectState.ActorKnockBack, knockBackState);
		
		//class DragonuteWizardDieState : MonsterDieState
		DragonuteWizardDieState dieState = new DragonuteWizardDieState(this);
		
		_StateMachine.AddState (Constants.ObjectState.ActorDie, dieState);
		
		// These generic monster states cover status effects and chase behavior shared with other
		// monsters.
		MonsterMagnetState magnetState = new MonsterMagnetState(this);
		
		_StateMachine.AddState (Constants.ObjectState.ActorMagnet, magnetState);

		MonsterStoneState stoneState = new MonsterStoneState(this);
		
		_StateMachine.AddState (Constants.ObjectState.ActorStone, stoneState);

		MonsterFrozenState frozenState = new MonsterFrozenState(this);
		
		_StateMachine.AddState (Constants.ObjectState.ActorFrozen, frozenState);
		
		MonsterFearState fearState = new MonsterFearState(this);
		
		_StateMachine.AddState (Constants.ObjectState.ActorFear, fearState);

		MonsterSleepState sleepState = new MonsterSleepState(this);
		
		_StateMachine.AddState (Constants.ObjectState.ActorSleep, sleepState);
		
		ObdeniaMonsterChaseState chaseState = new ObdeniaMonsterChaseState (this);
		
		_StateMachine.AddState (Constants.ObjectState.ActorChase, chaseState);
		
		MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
		
		_StateMachine.AddState (Constants.ObjectState.ActorDetourChase, detourChaseState);
		
		ObdeniaMonsterReadyOrderState chaseReady = new ObdeniaMonsterReadyOrderState(this);
		
		_StateMachine.AddState (Constants.ObjectState.ActorReadyOrder, chaseReady);
		
		MonsterArmorBreaked armorBreakedState = new MonsterArmorBreaked(this);
		
		_StateMachine.AddState (Constants.ObjectState.ActorArmorBreak, armorBreakedState);

		// Idle is entered only after every state is registered. ObdeniaDragonuteWizard_Elite adds
		// its extra states after this call has already run.
		ChangeState (Constants.ObjectState.ActorIdle);
	}
	
	protected override float GetHpbarRatio()
	{
		// Fixed ratio for this monster's health bar.
		return 0.7f;
	}
	
	/// <summary>
	/// Skill 4's state asks for number 1, so it plays _atk01 as well.
	/// </summary>
	public override string GetSkillAnimationName (int skillNum)
	{
		string result = string.Empty;
		
		switch(skillNum)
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

		
		// Any number other than 1, 2 or 3 returns string.Empty.
		return result;
	}
}
