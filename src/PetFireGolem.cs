/*
 * Configures the fire golem pet. Awake stores the animation clip prefix and folder, and
 * InitMeshObjectComponent uses them to set up the mesh's animation controller after creating a
 * shadow. InitStateMachine registers the golem's global, start, active and end states, gives the
 * active state the first active skill's buffs, and switches to the start state last. The pet is
 * flagged as a Pet, spawns on the summoner facing its direction, and resolves effect names through
 * its own table before the base lookup.
 */
using UnityEngine;
using Constants;

public class PetFireGolem : PetBase 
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
		// For example, "atk" resolves to its key in the golem table, while an unknown name gives 0
		// and goes to the base lookup.
		int data = PetFireGolemEffect.GetEffectPathKey(effectName);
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
		
		_aniPrefix						= "ani_pet_fire_golem_";
		_folderPrefix					= "Pet/Firegolem/Animation/";
	}

	// 오브젝트의 타입 설정.
	protected override void SetTypes()
	{
		// The Pet flag is added with OR, so any flags already set are kept.
		_ExistType |= Constants.ActorExistType.Pet;
	}
	
	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		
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
		_AnimationController.Initialize(this, _aniPrefix, GameUtil.MakeString("Characters/", _folderPrefix));
	}
	
	// StateMachine을 초기화 한다.
	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new PetFireGolemGlobalState(this));
		
		PetFireGolemStartState startState = new PetFireGolemStartState(this);
		_StateMachine.AddState(Constants.ObjectState.PetStart, startState);
		
		PetFireGolemActiveState activeState = new PetFireGolemActiveState(this);
		_StateMachine.AddState(Constants.ObjectState.PetActive, activeState);
		// PetFireGolemStartState.Enter switches straight to the active state, so these buffs must
		// be set before the ChangeState below.
		activeState.SetActionValue(GameUtil.GetBuffs(GetPetActiveSkillCode(Constants.enumPetActiveSkillType.Active_1), this, null));
		
		PetFireGolemEndState endState = new PetFireGolemEndState(this);
		_StateMachine.AddState(Constants.ObjectState.PetEnd, endState);
		
		ChangeState(Constants.ObjectState.PetStart);
	}
	protected override void SetSpawnPosition()
	{
		if( _Summoner != null )
		{
			this.transform.position = _Summoner.transform.position;
			this.transform.transform.forward = _Summoner.transform.forward;
		}
	}
}
