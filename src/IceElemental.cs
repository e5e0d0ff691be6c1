/// <summary>
/// Elemental-type raid monster that looks up effect names in IceElementalEffect before the base
/// class, attaches a shadow and an animation controller to its mesh, and builds its state machine
/// from Ice-named states. InitMeshObjectComponent stops with a warning when the mesh object is
/// null. Otherwise it creates the shadow, reuses or adds an AnimationControllerBase and initializes
/// it with its prefix and folder. InitStateMachine registers the global, start, idle, combat,
/// delay, think, die and intro states. It adds each of up to three skill states only when that
/// skill's code is valid, then enters ActorIdle. The state classes below add nothing beyond their
/// elemental base states.
/// </summary>
public class IceElemental : ElementalBase
{
	public IceElemental() : base()
	{
	}

	/// <summary>
	/// Only a positive result from IceElementalEffect is returned here. Any other value sends the
	/// name on to the base lookup.
	/// </summary>
	public override int GetEffectPathKey(string effectName)
	{
		int result = IceElementalEffect.GetEffectPathKey(effectName);
		if (0 < result)
		{
			return result;
		}

		return base.GetEffectPathKey(effectName);
	}

	protected override void SetTypes()
	{
		base.SetTypes();
	}

	public override void InitActorParameter()
	{
		base.InitActorParameter();
	}

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();

		// The null check runs before CreateShadow, so a missing mesh object leaves both the shadow
		// and the animation controller unset.
		if (_PartsController._MeshObject == null)
		{
			UnityEngine.Debug.LogWarning("objectparts null");
			return;
		} // if (_PartsController._MeshObject == null)

		_Shadow = ShadowManager.Instance.CreateShadow(gameObject, 4.5f, 0f, Constants.ShadowType.Default);
		// GetComponent returns null when the mesh has no AnimationControllerBase, and only then is
		// one added, so an existing controller is reused.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();

		if (_AnimationController == null)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

		// The animation folder is the same one the other elementals use; only the clip prefix
		// differs.
		_AnimationController.Initialize(this, "ice_elemental_", "SP/characters/raidmonster/elemental/animation/");
	}

	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new IceElementalGlobalState(this));

		IceElementalStartState ss= new IceElementalStartState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStart, ss);

		IceElementalIdleState si = new IceElementalIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, si);

		IceElementalPrepareCombatState spc = new IceElementalPrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, spc);

		// A code that fails IsVaildSkillCode leaves its skill slot with no state. SetActionValue
		// receives the skill info plus the buffs fetched for the same code column.
		if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			IceElementalSkill1State ssk = new IceElementalSkill1State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, ssk);
			ssk.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this, null));
		}

		if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			IceElementalSkill2State ssk = new IceElementalSkill2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, ssk);
			ssk.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this, null));
		}

		if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			IceElementalSkill3State ssk = new IceElementalSkill3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, ssk);
			ssk.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this, null));
		}

		IceElementalAttackDelayState sad = new IceElementalAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, sad);

		IceElementalNextActionThinkState sna = new IceElementalNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, sna);

		// Die
		IceElementalDieState sd = new IceElementalDieState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDie, sd);

		IceElementalIntroState intro = new IceElementalIntroState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorBossIntro, intro);
		
		// Switching to ActorIdle has to come last, after the idle state has been registered.
		ChangeState(Constants.ObjectState.ActorIdle);
	}
}

#region STATE
public class IceElementalGlobalState : ElementalBaseGlobalState
{
	public IceElementalGlobalState(MonsterRootBase owner) : base(owner)
	{
	}
}

public class IceElementalStartState : ElementalBaseStartState
{
	public IceElementalStartState(MonsterRootBase owner) : base(owner)
	{
	}

	public override void Enter()
	{
		base.Enter();
	}

	public override void Update()
	{
		base.Update();
	}
}

public class IceElementalIdleState : ElementalBaseIdleState
{
	public IceElementalIdleState(MonsterRootBase owner) : base(owner) {}
}

public class IceElementalPrepareCombatState : ElementalBasePrepareCombatState
{
	public IceElementalPrepareCombatState(MonsterRootBase owner) : base(owner) {}
}

public class IceElementalSkill1State : ElementalSkill1State
{
	public IceElementalSkill1State(MonsterRootBase owner) : base(owner) {}
}

public class IceElementalSkill2State : ElementalSkill2State
{
	public IceElementalSkill2State(MonsterRootBase owner) : base(owner) {}
}

public class IceElementalSkill3State : ElementalSkill3State
{
	public IceElementalSkill3State(MonsterRootBase owner) : base(owner) {}
}

public class IceElementalAttackDelayState : ElementalBaseAttackDelayState
{
	public IceElementalAttackDelayState(MonsterRootBase owner) : base(owner) {}
}

public class IceElementalNextActionThinkState : ElementalBaseNextActionThinkState
{
	public IceElementalNextActionThinkState(MonsterRootBase owner) : base(owner) {}
}

public class IceElementalDieState : ElementalBaseDieState
{
	public IceElementalDieState(MonsterRootBase owner) : base(owner) {}
}

public class IceElementalIntroState : ElementalBaseIntroState
{
	public IceElementalIntroState(MonsterRootBase owner) : base(owner) {}
}

#endregion STATE
