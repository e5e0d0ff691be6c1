/// <summary>
/// Hydra-type raid monster that checks its own effect table before the base lookup, binds an
/// animation controller to its mesh object, and builds its state machine. InitMeshObjectComponent
/// reuses the mesh's AnimationControllerBase or adds one, then initializes it with this owner, the
/// "fire_hydra_" prefix and the hydra folder. InitStateMachine sets the global state and registers
/// the fixed states. It adds a skill state only when that skill's code passes IsVaildSkillCode,
/// then switches to ActorIdle. The two state classes at the end set a bone or point name before
/// running the base Enter.
/// </summary>
public class FireHydra : HydraBase
{
	public FireHydra() : base()
	{
	}

	/// <summary>
	/// FireHydraEffect's table is checked first, and only a positive key is returned from it.
	/// Example: "skill02" gives 568443 and returns at once. An unlisted name gives 0, fails 0 &lt;
	/// result and goes to the base lookup.
	/// </summary>
	public override int GetEffectPathKey(string effectName)
	{
		int result = FireHydraEffect.GetEffectPathKey(effectName);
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

		// If the mesh object is missing, the method logs and returns with no animation controller
		// set.
		if (_PartsController._MeshObject == null)
		{
			UnityEngine.Debug.LogWarning("objectparts null");
			return;
		} // if (_PartsController._MeshObject == null)

		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();

		if (_AnimationController == null)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

		_AnimationController.Initialize(this, "fire_hydra_", "SP/characters/raidmonster/hydra/animation/");
	}

	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new HydraBaseGlobalState(this));

		HydraBaseStartState ss= new HydraBaseStartState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStart, ss);

		HydraBaseIdleState si = new HydraBaseIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, si);

		HydraBasePrepareCombatState spc = new HydraBasePrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, spc);

		// Skill values come from GetSkillInfo and from buffs fetched with the same code column.
		// Slots 3 and 4 use shared hydra and raid-monster skill states, not Fire-specific ones.
		if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			FireHydraSkill1State ssk = new FireHydraSkill1State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, ssk);
			ssk.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this, null));
		}

		if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			FireHydraSkill2State ssk = new FireHydraSkill2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, ssk);
			ssk.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this, null));
		}

		if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			HydraSkill3State ssk = new HydraSkill3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, ssk);
			ssk.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this, null));
		}

		if (IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
		{
			RaidMonsterSkill4State ssk = new RaidMonsterSkill4State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, ssk);
			ssk.SetActionValue(GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this, null));
		}

		HydraBaseAttackDelayState sad = new HydraBaseAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, sad);

		HydraBaseNextActionThinkState sna = new HydraBaseNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, sna);

		// Die
		_StateMachine.AddState(Constants.ObjectState.ActorDie, new RaidMonsterBaseDiesState(this));

		HydraBaseIntroState intro = new HydraBaseIntroState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorBossIntro, intro);
		
		// The awake state is stored under AutoPlayerDetour and given 3f and the same mouth link
		// bone name that the skill1 state uses.
		HydraBaseAwakeFromStone awake = new HydraBaseAwakeFromStone(this);
		_StateMachine.AddState(Constants.ObjectState.AutoPlayerDetour, awake);
		awake.SetActionValue(3f, "fire_hydra_link_bone_mouse");

		// This call must come last because ActorIdle has to be registered first.
		ChangeState(Constants.ObjectState.ActorIdle);
	}
}

#region STATE
public class FireHydraSkill1State : HydraSkill1State
{
	public FireHydraSkill1State(MonsterRootBase owner) : base(owner) {}

	public override void Enter()
	{
		// The name is assigned before base.Enter, so it is already in place while the base Enter
		// runs.
		_mouthString = "fire_hydra_link_bone_mouse";
		base.Enter();
	}
}

public class FireHydraSkill2State : HydraSkill2State
{
	public FireHydraSkill2State(MonsterRootBase owner) : base(owner) {}

	public override void Enter()
	{
		_breathString = "Point002";
		base.Enter();
	}
}
#endregion STATE
