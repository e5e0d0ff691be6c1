/*
 * Configures the dryad pet. Awake sets the animation clip prefix and folder, which
 * InitMeshObjectComponent uses when it creates the shadow and sets up the mesh's animation
 * controller. InitStateMachine registers global, start, active and end states, gives the active
 * state the first active skill's buffs, and enters the start state. The pet spawns on the
 * summoner's position facing the same way, and effect names resolve through the dryad table before
 * the base lookup.
 */
using UnityEngine;
using Constants;

public class PetDryad : PetBase 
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
		int data = PetDryadEffect.GetEffectPathKey(effectName);
		// Only positive keys win; the dryad table returns 0 for unknown names such as "effect",
		// which then go to the base lookup.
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
		
		_aniPrefix						= "pet_undine_002_";
		_folderPrefix					= "Pet/dryad/Animation/";
	}

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		
		// Without a mesh object, no shadow or animation controller is created.
		if(null == _PartsController._MeshObject)
		{
			return;
		}
		
		_Shadow = ShadowManager.Instance.CreateShadow(this.gameObject);
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		// Reuses an animation controller already on the mesh and adds one only when none exists.
		if(null == _AnimationController)
		{
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}
		_AnimationController.Initialize(this, _aniPrefix, GameUtil.MakeString("Characters/", _folderPrefix));
	}
	
	// StateMachine을 초기화 한다.
	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new PetDryadGlobalState(this));
		
		PetDryadStartState startState = new PetDryadStartState(this);
		_StateMachine.AddState(Constants.ObjectState.PetStart, startState);
		
		PetDryadActiveState activeState = new PetDryadActiveState(this);
		_StateMachine.AddState(Constants.ObjectState.PetActive, activeState);
		activeState.SetActionValue(GameUtil.GetBuffs(GetPetActiveSkillCode(Constants.enumPetActiveSkillType.Active_1), this, null));
		
		PetDryadEndState endState = new PetDryadEndState(this);
		_StateMachine.AddState(Constants.ObjectState.PetEnd, endState);
		
		ChangeState(Constants.ObjectState.PetStart);
	}

	protected override void SetSpawnPosition()
	{
		// Without a summoner, the pet keeps whatever position it already had.
		if( _Summoner != null )
		{
			this.transform.position = _Summoner.transform.position;
			this.transform.transform.forward = _Summoner.transform.forward;
		}
	}
}
