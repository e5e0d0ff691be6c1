/*
 * Defines a BloodGagoyle monster variant. Effect names are resolved through BloodGagoyleEffect,
 * using a flag that GameUtil.IsMarked computes from its type and 10, and then through the base.
 * Height and nav agent radius are derived from its size, and it gets a shadow and animations with
 * the gagoyle_ prefix. InitStateMachine registers a global state, the common movement, combat,
 * status and death states, and skill states 1 to 4 for whichever skill codes are valid, then
 * enters the start state.
 */
using UnityEngine;
using Global;
using Constants;

public class ObdeniaBloodGagoyle : ObdeniaMonsterRootBase
{
	public int attackCount;

	public ObdeniaBloodGagoyle()
	{
	}

	public override int GetEffectPathKey(string effectName)
	{
		// A key of 0 or less is a miss and falls back to the base lookup.
		int _effectPathKey = BloodGagoyleEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, 10));
		if(0 < _effectPathKey)
			return _effectPathKey;

		return base.GetEffectPathKey(effectName);
	}

	public static ObdeniaBloodGagoyle create(string objectName, Transform parent, Vector3 localPosition, Vector3 localScale)
	{
		ObdeniaBloodGagoyle _object = ObjectBase.Create<ObdeniaBloodGagoyle>(objectName, parent, localPosition, localScale);
		return _object;
	}

	protected override void SetTypes()
	{
		// The elite subclass overrides this method to set Elite instead of Normal.
		_ExistType |= Constants.ActorExistType.Normal;
		_ExistType |= Constants.ActorExistType.Monster;
	}

	public override void InitActorParameter()
	{
		base.InitActorParameter();

		_damageSoundPathKey = GetDamageSoundPathKey();
		// Height scales with size; for example, a _Scale of 2 gives 0.036.
		_Height = 0.018f * _Scale;
	}

	public static int GetDamageSoundPathKey()
	{
		return 455402;
	}

	/// <summary>
	/// Left empty, so no start-up work from the base _Start runs for this monster.
	/// </summary>
	protected override void _Start()
	{
	}

	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();

		// GetRadius receives the base radius 0.0075 together with this actor.
		_NavAgentController.radius = GameUtil.GetRadius(0.0075f, this);
		_NavAgentController.baseOffset = 0.0001f;
	}

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();

		// Without a mesh, shadow and animation setup are both skipped.
		if(_PartsController._MeshObject == null)
			return;

		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 2.5f, 0f, Constants.ShadowType.Default);

		// Reuses a controller already on the mesh and adds one only when none is present.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if(_AnimationController == null)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

		_AnimationController.Initialize(this, "gagoyle_", "Characters/" + "Monster/gagoyle/Animation/");
	}

	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new BloodGagoyleGlobalState(this));

		_StateMachine.AddState(Constants.ObjectState.ActorStart, new BloodGagoyleStartState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, new BloodGagoyleIdleState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorPatrol, new BloodGagoylePatrolState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, new BloodGagoylePrepareCombatState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, new BloodGagoyleMoveToPositionState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, new BloodGagoyleNextActionThinkState(this));

		// Each skill state is registered only for a valid code. It receives its skill info and the
		// buffs of the skill code read from the same column.
		if(IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			BloodGagoyleSkillActionState _state = new BloodGagoyleSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, _state);
			_state.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
		}

		if(IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			BloodGagoyleSkillAction2State _state = new BloodGagoyleSkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, _state);
			_state.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
		}

		if(IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			BloodGagoyleSkillAction3State _state = new BloodGagoyleSkillAction3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, _state);
			_state.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
		}

		if(IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
		{
			BloodGagoyleSkillAction4State _state = new BloodGagoyleSkillAction4State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, _state);
			_state.SetActionValue(GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this));
		}

		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, new BloodGagoyleAttackDelayState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, new BloodGagoyleDamagedState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, new BloodGagoyleReturnToSpawnPosState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorStun, new BloodGagoyleStunState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, new BloodGagoyleKnockBackState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorDie, new BloodGagoyleDieState(this));
		// The crowd-control states use the shared monster implementations.
		_StateMachine.AddState(Constants.ObjectState.ActorMagnet, new MonsterMagnetState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorStone, new MonsterStoneState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorFrozen, new MonsterFrozenState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorFear, new MonsterFearState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorSleep, new MonsterSleepState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorChase, new ObdeniaBloodGagoyleChaseState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorDetourChase, new MonsterDetourChaseState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, new ObdeniaMonsterReadyOrderState(this));
		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, new MonsterArmorBreaked(this));

		// Called after every AddState, so the start state and any state it switches to are already
		// registered.
		ChangeState(Constants.ObjectState.ActorStart, true);
	}

	protected override float GetHpbarRatio()
	{
		return 0.7f;
	}

	public override string GetSkillAnimationName(int skillNum)
	{
		string _anim = string.Empty;
		switch( skillNum )
		{
		// Numbers outside 1 to 4, including 0, return string.Empty.
		case 1:	_anim = MonsterRootBase._atk01;	break;
		case 2:	_anim = MonsterRootBase._atk02;	break;
		case 3:	_anim = MonsterRootBase._atk03;	break;
		case 4:	_anim = MonsterRootBase._atk04;	break;
		}

		return _anim;
	}

	public override string GetYokeEffectRootName()
	{
		return "Bip01";
	}
}
