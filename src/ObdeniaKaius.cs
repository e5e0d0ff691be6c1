/// <summary>
/// The volcano queen boss in party play: the Obdenia states that wait for the net master's
/// orders, with the Kaius states and volcano group of the single version.
/// </summary>
public class ObdeniaKaius : ObdeniaMonsterRootBase
{
	/// <summary>
	/// Builds a party-play boss that joins the Obdenia states (idle, patrol, chase, ready-order and
	/// so on) with the Kaius skill states and animation. Awake adds a VolcanoGroupHandler
	/// component, and this property then holds it. InitStateMachine registers every state and only
	/// then enters ActorStart. Skill states are added only when the monster's data row has a valid
	/// code in the matching skill column.
	/// </summary>
	public VolcanoGroupHandler _volcanoGroupHandler { get; protected set; }

	protected override void Awake()
	{
		// The base Awake runs first, so the base setup is done before the handler component is
		// added.
		base.Awake();
		_volcanoGroupHandler = gameObject.AddComponent<VolcanoGroupHandler>();
	}

	protected override void SetTypes()
	{
		// The Kaius bits are OR-ed into the flags already set, so flags set elsewhere are kept.
		_ExistType |= Kaius.KaiusExistTypes;
	}

	public override void InitActorParameter()
	{
		base.InitActorParameter();
		// Height grows with scale: a scale of 2 gives 0.05 × 2 = 0.1.
		_Height = 0.05f * _Scale;
		// The float max HP is cast to int, so a value such as 1500.7 is reported as 1500.
		SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.SetBossMonHp((int)_MaxHp);
	}

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		// The Kaius animation controller is built only when a mesh exists; without a mesh the base
		// controller is kept.
		if (_PartsController._MeshObject != null)
			_AnimationController = Kaius.CreateKaiusAnimation(this);
	}

	public override string GetSkillAnimationName(int skillNum)
	{
		return Kaius.GetKaiusSkillAnimationName(skillNum);
	}

	public override void InitStateMachine()
	{
		// The global state is set before any state is added, so it is in place when ActorStart is
		// entered below.
		_StateMachine.SetGlobalState(new ObdeniaMonsterGlobalState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorStart, new MonsterStartState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, new ObdeniaMonsterIdleState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorPatrol, new ObdeniaMonsterPatrolState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, new ObdeniaMonsterPrepareCombatState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorChase, new ObdeniaMonsterChaseState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorDetourChase, new MonsterDetourChaseState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, new ObdeniaMonsterMoveToPositionState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, new ObdeniaMonsterNextActionThinkState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, new ObdeniaMonsterReadyOrderState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorBossDirection, new ObdeniaMonsterBossDirectionState(this));

		AddSkillState(Constants.ObjectState.ActorSkillAction0, new KaiusSkillAction0State(this), "monster_skill0_code");
		AddSkillState(Constants.ObjectState.ActorSkillAction5, new KaiusSkillAction5State(this), "monster_skill5_code");
		AddSkillState(Constants.ObjectState.ActorSkillAction6, new KaiusSkillAction6State(this), "monster_skill6_code");
		AddSkillState(Constants.ObjectState.ActorSkillAction7, new KaiusSkillAction7State(this), "monster_skill7_code");
		// Kaius.AddKaiusStates adds the remaining Kaius-specific states after the skill states
		// above.
		Kaius.AddKaiusStates(this);

		// This is the last step, so every state is already registered when the start state is
		// entered.
		ChangeState(Constants.ObjectState.ActorStart, true);
	}

	protected void AddSkillState(Constants.ObjectState key, State<object> state, string columnName)
	{
		// A row without a valid code in this column leaves the state unregistered, and no action
		// value or buffs are set on it.
		if (!IsVaildSkillCode(_ObjectCode, columnName))
			return;

		_StateMachine.AddState(key, state);
		// The buffs come from the column value read as an int code, and the skill info comes from
		// the same column.
		state.SetActionValue(GetSkillInfo(columnName), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, columnName), this));
	}
}
