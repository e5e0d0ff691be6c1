/*
 * Sets up the Kaius boss actor. Awake attaches the volcano group handler, SetTypes adds its flags,
 * InitActorParameter sets its height and reports its maximum HP to the field play manager, and
 * InitMeshObjectComponent builds the animation controller. InitStateMachine registers the common
 * monster states and adds skill states 0 and 5 to 7 only when the data table holds a valid code
 * for them. It then adds the shared Kaius states and finally enters the start state. The static
 * helpers let another owner class build the same animation controller and states.
 */
using UnityEngine;

/// <summary>
/// The volcano queen boss. The stage's volcanoes join the VolcanoGroupHandler on it; its leap
/// (skill 8) makes them erupt. The states that the single and the party version share are added
/// by AddKaiusStates.
/// </summary>
public class Kaius : MonsterRootBase
{
	public VolcanoGroupHandler _volcanoGroupHandler { get; protected set; }

	protected override void Awake()
	{
		base.Awake();
		// Every Kaius adds a new handler component to its own GameObject right after the base
		// Awake.
		_volcanoGroupHandler = gameObject.AddComponent<VolcanoGroupHandler>();
	}

	/// <summary>
	/// Combines the boss and monster flags with the VolcanoQueen exist type cast into the actor
	/// flag type.
	/// </summary>
	public const Constants.ActorExistType KaiusExistTypes = Constants.ActorExistType.Boss | Constants.ActorExistType.Monster | (Constants.ActorExistType)Constants.ExistType.VolcanoQueen;

	protected override void SetTypes()
	{
		// The flags are OR-ed in, so any flags set earlier are kept.
		_ExistType |= KaiusExistTypes;
	}

	public override void InitActorParameter()
	{
		base.InitActorParameter();
		// Height is proportional to scale; for example, scale 20 gives 1.0.
		_Height = 0.05f * _Scale;
		// The maximum HP is cast to int, dropping any fraction, before the stage info receives it.
		SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.SetBossMonHp((int)_MaxHp);
	}

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		// Without a mesh object, no animation controller is made and _AnimationController keeps
		// its earlier value.
		if (_PartsController._MeshObject != null)
			_AnimationController = CreateKaiusAnimation(this);
	}

	public static AnimationControllerBase CreateKaiusAnimation(MonsterRootBase owner)
	{
		// Reuses a controller already on the mesh and adds one only when it is missing. Callers
		// check the mesh object first, as InitMeshObjectComponent does.
		AnimationControllerBase controller = owner._PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if (controller == null)
			controller = owner._PartsController._MeshObject.AddComponent<AnimationControllerBase>();

		controller.Initialize(owner, "kaius_", "Characters/Monster/Kaius/Animation/");
		return controller;
	}

	/// <summary>
	/// atk05 to atk08; the leap and the breath clips add their own endings.
	/// </summary>
	public override string GetSkillAnimationName(int skillNum)
	{
		return GetKaiusSkillAnimationName(skillNum);
	}

	public static string GetKaiusSkillAnimationName(int skillNum)
	{
		// Skills 1 to 9 give atk01 to atk09; for example, 8 gives atk08. Any other number gives an
		// empty string.
		return (skillNum >= 1 && skillNum <= 9) ? "atk0" + skillNum : string.Empty;
	}

	public override void InitStateMachine()
	{
		// The plain MonsterGlobalState is set before any state is added or entered.
		_StateMachine.SetGlobalState(new MonsterGlobalState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorStart, new MonsterStartState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, new MonsterIdleState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorPatrol, new MonsterPatrolState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, new MonsterPrepareCombatState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorChase, new MonsterChaseState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorDetourChase, new MonsterDetourChaseState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, new MonsterMoveToPositionState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, new MonsterNextActionThinkState(this));

		// Each of these skill states is registered only when its table column holds a valid code;
		// see AddSkillState.
		AddSkillState(Constants.ObjectState.ActorSkillAction0, new KaiusSkillAction0State(this), "monster_skill0_code");
		AddSkillState(Constants.ObjectState.ActorSkillAction5, new KaiusSkillAction5State(this), "monster_skill5_code");
		AddSkillState(Constants.ObjectState.ActorSkillAction6, new KaiusSkillAction6State(this), "monster_skill6_code");
		AddSkillState(Constants.ObjectState.ActorSkillAction7, new KaiusSkillAction7State(this), "monster_skill7_code");
		// Skill 8, the reaction states and the abnormal states come from AddKaiusStates, so they
		// exist whatever the table says.
		AddKaiusStates(this);

		// The start state is entered only after every state has been registered.
		ChangeState(Constants.ObjectState.ActorStart, true);
	}

	protected void AddSkillState(Constants.ObjectState key, State<object> state, string columnName)
	{
		// An invalid code skips both registration and setup, so the state object is dropped
		// unused.
		if (!IsVaildSkillCode(_ObjectCode, columnName))
			return;

		_StateMachine.AddState(key, state);
		// The column's value is read as the skill code and cast to int, and the buffs for that
		// code are attached along with the skill info.
		state.SetActionValue(GetSkillInfo(columnName), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, columnName), this));
	}

	/// <summary>
	/// The Kaius states (and the common abnormal ones) of both versions of the boss.
	/// </summary>
	public static void AddKaiusStates(MonsterRootBase owner)
	{
		// The owner's state machine must already exist. These states are added directly without
		// any skill-code check, and no global state is set here.
		StateMachine<Constants.ObjectState, object> stateMachine = owner._StateMachine;
		stateMachine.AddState(Constants.ObjectState.ActorSkillAction8, new KaiusSkillAction8State(owner));
		stateMachine.AddState(Constants.ObjectState.ActorRotateToTarget, new KaiusRotateToTargetState(owner));
		stateMachine.AddState(Constants.ObjectState.ActorAttackDelay, new KaiusAttackDelayState(owner));
		stateMachine.AddState(Constants.ObjectState.ActorDamaged, new KaiusDamagedState(owner));
		stateMachine.AddState(Constants.ObjectState.ActorStun, new KaiusStunState(owner));
		stateMachine.AddState(Constants.ObjectState.ActorKnockBack, new KaiusKnockBackState(owner));
		stateMachine.AddState(Constants.ObjectState.ActorReturnPosition, new KaiusReturnToSpawnPosState(owner));
		stateMachine.AddState(Constants.ObjectState.ActorDie, new KaiusDieState(owner));
		stateMachine.AddState(Constants.ObjectState.ActorBossIntro, new KaiusIntroBossState(owner));
		stateMachine.AddState(Constants.ObjectState.ActorStone, new MonsterStoneState(owner));
		stateMachine.AddState(Constants.ObjectState.ActorFrozen, new MonsterFrozenState(owner));
		stateMachine.AddState(Constants.ObjectState.ActorFear, new MonsterFearState(owner));
		stateMachine.AddState(Constants.ObjectState.ActorSleep, new MonsterSleepState(owner));
		stateMachine.AddState(Constants.ObjectState.ActorMagnet, new MonsterMagnetState(owner));
		stateMachine.AddState(Constants.ObjectState.ActorArmorBreak, new MonsterArmorBreaked(owner));
	}
}
