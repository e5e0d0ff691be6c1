/*
 * Configures the drake pet. Awake sets the animation clip prefix and folder, which
 * InitMeshObjectComponent later passes to the animation controller it finds or adds on the mesh
 * object. InitStateMachine registers a global state plus start, active and end states, hands the
 * active state the buffs of the first active skill, then switches to the start state. Effect
 * lookups check the drake's own table first and fall back to the base lookup when that table gives
 * zero or less.
 */
using UnityEngine;
using Constants;

public class PetDrake : PetBase 
{
	protected string _aniPrefix;
	protected string _folderPrefix;		// 애니메이션 파일 경로.

	///////////////////////////////////////////////////////////////////////
	// public 함수

	/// <summary>
	/// Pet effect data 중에서 effectName 으로 인덱스를 얻는다.
	/// </summary>
	/// <param name="effectName">이펙트 이름</param>
	/// <returns>테이블의 index값이다.</returns>
	public override int GetEffectPathKey(string effectName)
	{
		// The drake table returns 0 for unknown names; for example, "effect" gives 0 and falls
		// through to the base lookup.
		int data = PetDrakeEffect.GetEffectPathKey(effectName);
		if (0 < data)
		{
			return data;
		}

		return base.GetEffectPathKey(effectName);
	}

	///////////////////////////////////////////////////////////////////////
	// protected 함수
	protected override void Awake()
	{
		base.Awake();

		_aniPrefix						= "ani_pet_drake_";
		_folderPrefix					= "Pet/Drake/Animation/";
	}

	// 오브젝트의 타입 설정.
	protected override void SetTypes()
	{
		_ExistType |= Constants.ActorExistType.Pet;
	}

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();

		// Without a mesh object, neither the shadow nor the animation controller is created.
		if(null == _PartsController._MeshObject)
		{
			return;
		}

		_Shadow			= _Shadow = ShadowManager.Instance.CreateShadow(this.gameObject);
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if(null == _AnimationController)
		{
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}
		// Awake must have run first, because the prefix and folder fields are only set there; the
		// folder passed is "Characters/" joined with "Pet/Drake/Animation/".
		_AnimationController.Initialize(this, _aniPrefix, GameUtil.MakeString("Characters/", _folderPrefix));
	}

	// 각각 오브젝트가 초기화시 필요한 정보 설정.
	public override void InitActorParameter()
	{
		base.InitActorParameter();
	}

	// StateMachine을 초기화 한다.
	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new PetDrakeGlobalState(this));

		PetDrakeStartState startState = new PetDrakeStartState(this);
		_StateMachine.AddState(Constants.ObjectState.PetStart, startState);

		PetDrakeActiveState activeState = new PetDrakeActiveState(this);
		_StateMachine.AddState(Constants.ObjectState.PetActive, activeState);
		activeState.SetActionValue(GameUtil.GetBuffs(GetPetActiveSkillCode(Constants.enumPetActiveSkillType.Active_1), this, null));

		PetDrakeEndState endState = new PetDrakeEndState(this);
		_StateMachine.AddState(Constants.ObjectState.PetEnd, endState);

		// Every state must be registered before this switch, which enters the start state.
		ChangeState(Constants.ObjectState.PetStart);
	}
}
