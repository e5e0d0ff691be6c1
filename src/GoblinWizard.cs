/*
 * Sets up a goblin wizard monster. It flags itself as a normal monster, sizes its nav agent and
 * height, and attaches a shadow and an animation controller to its mesh. It then registers every
 * action, reaction and status state on the shared state machine before entering Idle. Effect keys
 * come from GoblinWizardEffect and fall back to the base lookup. Skill numbers map to attack
 * animation names, which switch to boss clips when the Boss flag is set.
 */
using UnityEngine;

public class GoblinWizard : MonsterRootBase
{
	public GoblinWizard()
	{
		
	}
	
	public override int GetEffectPathKey(string effectName)
	{
		// The Elite flag selects the boss table; for example, '01_hit' yields 555102 on a normal
		// wizard and 555202 on an elite one.
		int key = GoblinWizardEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Elite));

		// The table returns 0 for any name it does not list, so such names fall through to the
		// base lookup.
		if (0 < key)
			return key;
		
		return base.GetEffectPathKey(effectName);
	}
	
	protected override void SetTypes()
	{
		_ExistType	|=	Constants.ActorExistType.Normal;
		
		_ExistType	|=	Constants.ActorExistType.Monster;
	}
	
	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
		
		// The radius is assigned after the base setup, so it takes precedence over any value set
		// there.
		_NavAgentController.radius = GameUtil.GetRadius(0.005f, this);
	}
	
	public override void InitActorParameter()
	{
		base.InitActorParameter();
		
		// This damage sound key is the same constant that ends GoblinWizardSound's path list.
		_damageSoundPathKey	=	GetDamageSoundPathKey();
		
		// Height scales with the actor: a _Scale of 2 gives 0.015 × 2 = 0.03.
		_Height = 0.015f*_Scale;
	}	
	
	public static int GetDamageSoundPathKey()
	{
		return 455401;
	}
	
	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		
		// Without a mesh object, neither the shadow nor the animation controller is created, and
		// _AnimationController keeps its previous value.
		if (null == _PartsController._MeshObject)
			return;
		
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1.4f, 0.0f, Constants.ShadowType.Default);
		
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		
		// An existing controller on the mesh is reused; a new one is added only when none is
		// present, so repeated calls do not stack components.
		if (null == _AnimationController)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		
		_AnimationController.Initialize(this, "goblin_wizard_", "Characters/" + "Monster/Goblin_Wizard/Animation/");
	}
	
	public override void InitStateMachine()
	{
		//===============================================================================
		//================================Action State===================================
		//===============================================================================
		
		_StateMachine.SetGlobalState(new GoblinWizardGlobalState(this));
		
		// 기본
		GoblinWizardIdleState Idle = new GoblinWizardIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, Idle);
		
		GoblinWizardPatrolState Patrol = new GoblinWizardPatrolState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPatrol, Patrol);

		GoblinWizardPrepareCombatState PrepareCombat = new GoblinWizardPrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, PrepareCombat);

		GoblinWizardChaseState Chase = new GoblinWizardChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorChase, Chase);

		//	우회 추격
		MonsterDetourChaseState DetourChase = new MonsterDetourChaseState(this);
		// Detour chase uses the shared monster state rather than a wizard subclass.
		_StateMachine.AddState(Constants.ObjectState.ActorDetourChase, DetourChase);
		
		GoblinWizardMoveToPositionState MoveToPosition = new GoblinWizardMoveToPositionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, MoveToPosition);

		GoblinWizardRunAwayState RunAway = new GoblinWizardRunAwayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorRunAway, RunAway);
		
		// Each skill state exists only when the data table gives this object a valid code in that
		// skill column; an absent skill leaves its ObjectState unregistered.
		if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			GoblinWizardSkillActionState SkillAction = new GoblinWizardSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, SkillAction);
			// SetActionValue receives the skill info plus the buffs built from the same column's
			// data-table value, cast to int.
			SkillAction.SetActionValue(GetSkillInfo("monster_skill1_code"),
			                           GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
		}

		if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			GoblinWizardSkillAction2State SkillAction2 = new GoblinWizardSkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, SkillAction2);
			SkillAction2.SetActionValue(GetSkillInfo("monster_skill2_code"),
			                            GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
		}
		
		if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			GoblinWizardSkillAction3State SkillAction3 = new GoblinWizardSkillAction3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, SkillAction3);
			SkillAction3.SetActionValue(GetSkillInfo("monster_skill3_code"),
			                            GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
		}
		
		if (IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
		{
			GoblinWizardSkillAction4State SkillAction4 = new GoblinWizardSkillAction4State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, SkillAction4);
			SkillAction4.SetActionValue(GetSkillInfo("monster_skill4_code"),
			                            GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this));
		}
		
		GoblinWizardAttackDelayState AttackDelay = new GoblinWizardAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, AttackDelay);
		
		//===============================================================================
		//================================Reaction State=================================
		//===============================================================================
		GoblinWizardDamagedState Damaged = new GoblinWizardDamagedState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, Damaged);
		
		GoblinWizardKnockBackState KnockBack = new GoblinWizardKnockBackState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, KnockBack);

		GoblinWizardStunState Stun = new GoblinWizardStunState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStun, Stun);
		
		//===============================================================================
		//==================================Others=======================================
		//===============================================================================
		GoblinWizardReturnToSpawnPosState ReturnToSpawnPos = new GoblinWizardReturnToSpawnPosState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, ReturnToSpawnPos);
		
		GoblinWizardDieState Die = new GoblinWizardDieState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDie, Die);
		
		GoblinWizardNextActionThinkState NextActionThink = new GoblinWizardNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, NextActionThink);
		
		// From Magnet on, the generic monster status states are registered unchanged.
		MonsterMagnetState Magnet = new MonsterMagnetState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMagnet, Magnet);
		
		// 몬스터 석화상태 
		MonsterStoneState Stone = new MonsterStoneState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStone, Stone);
		
		MonsterFrozenState Frozen = new MonsterFrozenState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFrozen, Frozen);
		
		MonsterFearState Fear = new MonsterFearState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFear, Fear);
		
		MonsterSleepState Sleep = new MonsterSleepState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorSleep, Sleep);
		
		MonsterArmorBreaked ArmorBreak = new MonsterArmorBreaked(this);
		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, ArmorBreak);
		
		// ChangeState runs after every AddState call, so Idle and any state it may hand off to are
		// already in the table.
		ChangeState(Constants.ObjectState.ActorIdle, true);
	}
	
	protected override float GetHpbarRatio()
	{
		return 0.7f;
	}
	
	public override string GetSkillAnimationName(int skillNum)
	{
		string animationName = string.Empty;

		// Only the Boss flag selects the _boss clips; an elite wizard without Boss uses the normal
		// names.
		bool mark = GameUtil.IsMarked( (int)_ExistType , (int)Constants.ActorExistType.Boss);

		switch (skillNum)
		{
		case 1:
			if(!mark)
				animationName = "atk_001";
			else
				animationName = "atk_001_boss";
			break;
		case 2:
			if(!mark)
				animationName = "atk_002";
			else
				animationName = "atk_002_boss";
			break;
		case 3:
			// Skill 3 has no boss clip, so bosses also play 'atk_003'.
			animationName = "atk_003";
			break;
		// Skill 4 reuses skill 1's clip: a boss asking for 4 gets 'atk_001_boss'.
		case 4:
			if(!mark)
				animationName = "atk_001";
			else
				animationName = "atk_001_boss";
			break;
		}

		// Any skill number other than 1 to 4, such as 0, returns string.Empty.
		return animationName;
	}
}
