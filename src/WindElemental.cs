/// <summary>
/// Elemental-type raid monster that resolves effect names through WindElementalEffect before the
/// base class, gives its mesh a shadow and an animation controller, and builds its state machine.
/// InitMeshObjectComponent logs and returns when the mesh object is null. Otherwise it creates the
/// shadow, then reuses or adds an AnimationControllerBase and initializes it with the
/// "wind_elemental_" prefix. InitStateMachine sets the global state and registers the fixed states
/// plus each valid skill state, and finally changes to ActorIdle. The Wind state classes add
/// nothing to their elemental bases.
/// </summary>
public class WindElemental : ElementalBase
{
	/// <summary>
	/// With no explicit initializer, the parameterless base constructor still runs, just as with an
	/// explicit base() call.
	/// </summary>
	public WindElemental()
	{
	}

	/// <summary>
	/// Example: "skill01" gives 568412 from WindElementalEffect and returns at once. An unlisted
	/// name yields 0, fails 0 &lt; result and goes to the base lookup.
	/// </summary>
	public override int GetEffectPathKey(string effectName)
	{
		int result = WindElementalEffect.GetEffectPathKey(effectName);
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

		// Because this check comes before CreateShadow, a missing mesh object leaves the shadow
		// and the animation controller unset.
		if (_PartsController._MeshObject == null)
		{
			UnityEngine.Debug.LogWarning("objectparts null");
			return;
		} // if (_PartsController._MeshObject == null)

		_Shadow = ShadowManager.Instance.CreateShadow(gameObject, 4.5f, 0f, Constants.ShadowType.Default);
		// A controller already on the mesh is reused, and a new one is added only when
		// GetComponent returns null.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();

		if (_AnimationController == null)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

		_AnimationController.Initialize(this, "wind_elemental_", "SP/characters/raidmonster/elemental/animation/");
	}

	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new WindElementalGlobalState(this));

		WindElementalStartState ss = new WindElementalStartState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStart, ss);

		WindElementalIdleState si = new WindElementalIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, si);

		WindElementalPrepareCombatState spc = new WindElementalPrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, spc);

		// Skill slots are optional. A code rejected by IsVaildSkillCode leaves its slot empty, and
		// an accepted one gets GetSkillInfo plus the buffs for the same code column.
		if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			WindElementalSkill1State ssk = new WindElementalSkill1State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, ssk);
			ssk.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this, null));
		}

		if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			WindElementalSkill2State ssk = new WindElementalSkill2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, ssk);
			ssk.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this, null));
		}

		if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			WindElementalSkill3State ssk = new WindElementalSkill3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, ssk);
			ssk.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this, null));
		}

		WindElementalAttackDelayState sad = new WindElementalAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, sad);

		WindElementalNextActionThinkState sna = new WindElementalNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, sna);

		// Die
		WindElementalDieState sd = new WindElementalDieState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDie, sd);

		WindElementalIntroState intro = new WindElementalIntroState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorBossIntro, intro);

		// The switch to ActorIdle comes last so that the idle state is already registered.
		ChangeState(Constants.ObjectState.ActorIdle);
	}
}

#region STATE
public class WindElementalGlobalState : ElementalBaseGlobalState
{
	public WindElementalGlobalState(MonsterRootBase owner) : base(owner)
	{
	}
}

/// <summary>
/// Enter and Update only call the base start state.
/// </summary>
public class WindElementalStartState : ElementalBaseStartState
{
	public WindElementalStartState(MonsterRootBase owner) : base(owner)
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

public class WindElementalIdleState : ElementalBaseIdleState
{
	public WindElementalIdleState(MonsterRootBase owner) : base(owner) {}
}

public class WindElementalPrepareCombatState : ElementalBasePrepareCombatState
{
	public WindElementalPrepareCombatState(MonsterRootBase owner) : base(owner) {}
}

public class WindElementalSkill1State : ElementalSkill1State
{
	public WindElementalSkill1State(MonsterRootBase owner) : base(owner) {}
}

public class WindElementalSkill2State : ElementalSkill2State
{
	public WindElementalSkill2State(MonsterRootBase owner) : base(owner) {}
}

public class WindElementalSkill3State : ElementalSkill3State
{
	public WindElementalSkill3State(MonsterRootBase owner) : base(owner) {}
}

public class WindElementalAttackDelayState : ElementalBaseAttackDelayState
{
	public WindElementalAttackDelayState(MonsterRootBase owner) : base(owner) {}
}

public class WindElementalNextActionThinkState : ElementalBaseNextActionThinkState
{
	public WindElementalNextActionThinkState(MonsterRootBase owner) : base(owner) {}
}

public class WindElementalDieState : ElementalBaseDieState
{
	public WindElementalDieState(MonsterRootBase owner) : base(owner) {}
}

public class WindElementalIntroState : ElementalBaseIntroState
{
	public WindElementalIntroState(MonsterRootBase owner) : base(owner) {}
}

#endregion STATE
