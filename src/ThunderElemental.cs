/// <summary>
/// Elemental-type raid monster that resolves effect names through ThunderElementalEffect before the
/// base class, attaches a shadow and an animation controller to its mesh, and builds its state
/// machine. InitMeshObjectComponent warns and stops when the mesh object is null. Otherwise it
/// creates a shadow, reuses or adds an AnimationControllerBase and initializes it. InitStateMachine
/// sets the global state and registers the start, idle, combat, delay, think, die and intro states.
/// It adds each of the three skill states only when that skill's code is valid, then changes to
/// ActorIdle. The Thunder state classes only forward to their elemental bases.
/// </summary>
public class ThunderElemental : ElementalBase
{
	public ThunderElemental() : base()
	{
	}

	/// <summary>
	/// A positive key from ThunderElementalEffect wins. Example: "skill03" gives 568438 and
	/// returns, while an unlisted name gives 0 and falls back to the base lookup.
	/// </summary>
	public override int GetEffectPathKey(string effectName)
	{
		int result = ThunderElementalEffect.GetEffectPathKey(effectName);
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

		// The return comes before the shadow is created, so a null mesh object leaves no shadow
		// and no animation controller.
		if (_PartsController._MeshObject == null)
		{
			UnityEngine.Debug.LogWarning("objectparts null");
			return;
		} // if (_PartsController._MeshObject == null)

		_Shadow = ShadowManager.Instance.CreateShadow(gameObject, 4.5f, 0f, Constants.ShadowType.Default);
		// Unity's GetComponent yields null when the component is absent. In that case a new
		// AnimationControllerBase is added, so an existing one is never duplicated.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();

		if (_AnimationController == null)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

		// Clips are resolved with the "fury_elemental_" prefix in the shared elemental animation
		// folder.
		_AnimationController.Initialize(this, "fury_elemental_", "SP/characters/raidmonster/elemental/animation/");
	}

	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new ThunderElementalGlobalState(this));

		ThunderElementalStartState ss = new ThunderElementalStartState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStart, ss);

		ThunderElementalIdleState si = new ThunderElementalIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, si);

		ThunderElementalPrepareCombatState spc = new ThunderElementalPrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, spc);

		// Each skill state is registered only when IsVaildSkillCode accepts that column's code.
		// Its action values pair GetSkillInfo with buffs looked up by the same code.
		if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			ThunderElementalSkill1State ssk = new ThunderElementalSkill1State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, ssk);
			ssk.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this, null));
		}

		if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			ThunderElementalSkill2State ssk = new ThunderElementalSkill2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, ssk);
			ssk.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this, null));
		}

		if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			ThunderElementalSkill3State ssk = new ThunderElementalSkill3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, ssk);
			ssk.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this, null));
		}

		ThunderElementalAttackDelayState sad = new ThunderElementalAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, sad);

		ThunderElementalNextActionThinkState sna = new ThunderElementalNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, sna);

		// Die
		ThunderElementalDieState sd = new ThunderElementalDieState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDie, sd);

		ThunderElementalIntroState intro = new ThunderElementalIntroState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorBossIntro, intro);

		// ActorIdle must already be registered when this runs, so the call stays at the end.
		ChangeState(Constants.ObjectState.ActorIdle);
	}
}

#region STATE
public class ThunderElementalGlobalState : ElementalBaseGlobalState
{
	public ThunderElementalGlobalState(MonsterRootBase owner) : base(owner)
	{
	}
}

/// <summary>
/// Enter and Update only forward to the base start state.
/// </summary>
public class ThunderElementalStartState : ElementalBaseStartState
{
	public ThunderElementalStartState(MonsterRootBase owner) : base(owner)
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

public class ThunderElementalIdleState : ElementalBaseIdleState
{
	public ThunderElementalIdleState(MonsterRootBase owner) : base(owner) {}
}

public class ThunderElementalPrepareCombatState : ElementalBasePrepareCombatState
{
	public ThunderElementalPrepareCombatState(MonsterRootBase owner) : base(owner) {}
}

public class ThunderElementalSkill1State : ElementalSkill1State
{
	public ThunderElementalSkill1State(MonsterRootBase owner) : base(owner) {}
}

public class ThunderElementalSkill2State : ElementalSkill2State
{
	public ThunderElementalSkill2State(MonsterRootBase owner) : base(owner) {}
}

public class ThunderElementalSkill3State : ElementalSkill3State
{
	public ThunderElementalSkill3State(MonsterRootBase owner) : base(owner) {}
}

public class ThunderElementalAttackDelayState : ElementalBaseAttackDelayState
{
	public ThunderElementalAttackDelayState(MonsterRootBase owner) : base(owner) {}
}

public class ThunderElementalNextActionThinkState : ElementalBaseNextActionThinkState
{
	public ThunderElementalNextActionThinkState(MonsterRootBase owner) : base(owner) {}
}

public class ThunderElementalDieState : ElementalBaseDieState
{
	public ThunderElementalDieState(MonsterRootBase owner) : base(owner) {}
}

public class ThunderElementalIntroState : ElementalBaseIntroState
{
	public ThunderElementalIntroState(MonsterRootBase owner) : base(owner) {}
}

#endregion STATE
