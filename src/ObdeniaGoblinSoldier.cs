/// <summary>
/// Builds a goblin soldier on ObdeniaMonsterRootBase. It flags itself as a normal monster and uses
/// the soldier's effect tables, model and animation folder. It registers soldier, Obdenia and
/// generic monster states. Unlike the wizard, it has no run-away state, supports skills 1 to 3, and
/// enters ActorReadyOrder instead of Idle once all states are added. Skill numbers map to inherited
/// clip-name fields, with literal boss clips when the Boss flag is set.
/// </summary>
public class ObdeniaGoblinSoldier : ObdeniaMonsterRootBase
{
	public ObdeniaGoblinSoldier()
	{
		
	}
  
	public override int GetEffectPathKey(string effectName)
	{
		// The Elite flag selects GoblinSoldierEffect's elite table; the elite subclass is what
		// sets it.
		int key = GoblinSoldierEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, (int)Constants.ActorExistType.Elite));
		
		// A key of 0 or less means the soldier table lacks the name, so the base lookup decides.
		if (0 < key)
			return key;
		
		return base.GetEffectPathKey(effectName);
	}
	
	protected override void SetTypes()
	{
		// Normal is set here and Elite in the subclass, which is what switches the effect tables.
		_ExistType	|=	Constants.ActorExistType.Normal;
		
		_ExistType	|=	Constants.ActorExistType.Monster;
	}
	
	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
		
		// The radius is assigned after the base setup, so it takes precedence.
		_NavAgentController.radius = GameUtil.GetRadius(0.005f, this);
	}
	
	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		
		// Without a mesh object, neither the shadow nor the animation controller is created.
		if (null == _PartsController._MeshObject)
			return;
		
		// This shadow is sized 1.0, against the wizard's 1.4.
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 1.0f, 0.0f, Constants.ShadowType.Default);										
		
		// An existing AnimationControllerBase on the mesh is reused instead of adding a second
		// one.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		
		if (null == _AnimationController)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		
		_AnimationController.Initialize(this, "goblin_minion_", "Characters/" + "Monster/Goblin_Minion/Animation/");
	}
	
	public override void InitActorParameter()
	{
		base.InitActorParameter();
		
		// Uses the same damage sound constant as the wizard.
		_damageSoundPathKey	=	GetDamageSoundPathKey();
		
		// Height follows scale: a _Scale of 1.5 gives 0.016 × 1.5 = 0.024.
		_Height = 0.016f*_Scale;
	}
	
	public static int GetDamageSoundPathKey()
	{
		return 455401;
	}
	
	public override void InitStateMachine()
	{
		// Reuses the soldier's global, idle, patrol and reaction state classes; only chase and
		// ready-order are Obdenia-specific.
		_StateMachine.SetGlobalState(new GoblinSoldierGlobalState(this));
		
		GoblinSoldierIdleState Idle = new GoblinSoldierIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, Idle);
		
		GoblinSoldierPatrolState Patrol = new GoblinSoldierPatrolState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPatrol, Patrol);
		
		GoblinSoldierPrepareCombatState PrepareCombat = new GoblinSoldierPrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, PrepareCombat);
		
		GoblinSoldierMoveToPositionState MoveToPosition = new GoblinSoldierMoveToPositionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, MoveToPosition);
		
		// Skill states are added only for skill columns with a valid code for _ObjectCode, from
		// monster_skill1_code up to monster_skill3_code.
		if (IsVaildSkillCode(_ObjectCode,"monster_skill1_code"))
		{
			GoblinSoldierSkillActionState SkillAction = new GoblinSoldierSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, SkillAction);
			// Buffs come from the same column's data-table value, cast to int.
			SkillAction.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
		}
		
		if (IsVaildSkillCode(_ObjectCode,"monster_skill2_code"))
		{
			GoblinSoldierSkillAction2State SkillAction2 = new GoblinSoldierSkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, SkillAction2);
			SkillAction2.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
		}
		if (IsVaildSkillCode(_ObjectCode,"monster_skill3_code"))
		{
			GoblinSoldierSkillAction3State SkillAction3 = new GoblinSoldierSkillAction3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, SkillAction3);
			SkillAction3.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
		}
		
		GoblinSoldierAttackDelayState AttackDelay = new GoblinSoldierAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, AttackDelay);
		
		GoblinSoldierDamagedState Damaged = new GoblinSoldierDamagedState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, Damaged);
	
		GoblinSoldierKnockBackState KnockBack = new GoblinSoldierKnockBackState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, KnockBack);
	
		GoblinSoldierStunState Stun = new GoblinSoldierStunState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStun, Stun);
	
		GoblinSoldierReturnToSpawnPosState ReturnToSpawnPos = new GoblinSoldierReturnToSpawnPosState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, ReturnToSpawnPos);
	
		GoblinSoldierDieState Die = new GoblinSoldierDieState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDie, Die);
		
		GoblinSoldierNextActionThinkState NextActionThink = new GoblinSoldierNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, NextActionThink);
		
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
		
		ObdeniaGoblinSoldierChaseState Chase = new ObdeniaGoblinSoldierChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorChase, Chase);
		
		MonsterDetourChaseState DetourChase = new MonsterDetourChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDetourChase, DetourChase);		
		
		// ReadyOrder must be registered before the ChangeState call below enters it.
		ObdeniaMonsterReadyOrderState ReadyOrder = new ObdeniaMonsterReadyOrderState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, ReadyOrder);
		
		MonsterArmorBreaked ArmorBreak = new MonsterArmorBreaked(this);
		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, ArmorBreak);
		
		// The soldier starts waiting in ReadyOrder rather than Idle; subclasses that add states do
		// so after this call.
		ChangeState(Constants.ObjectState.ActorReadyOrder, true);
	}

	protected override float GetHpbarRatio()
	{
		return 0.7f;
	}
	
	public override string GetSkillAnimationName(int skillNum)
	{
		string animationName = string.Empty;

		// Only the Boss flag switches skills 1 and 3 to the literal boss clips.
		bool mark = GameUtil.IsMarked( (int)_ExistType , (int)Constants.ActorExistType.Boss);

		switch (skillNum)
		{
		case 1:
			if(!mark)
				animationName = _atk01;
			else
				animationName = "atk01_boss";
			break;
		case 2:
			// Skill 2 always uses _atk02, whether or not the owner is a boss.
			animationName = _atk02;
			break;
		case 3:
			if(!mark)
				animationName = _atk03;
			else
				animationName = "atk03_boss";
			break;
		}

		// Skill numbers outside 1 to 3, including 0, yield string.Empty.
		return animationName;
	}
}
