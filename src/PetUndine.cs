/*
 * Undine pet. It sets up its shadow and animation and registers start, active and end states with
 * a global state. It spawns at its summoner's position and facing. The start state is entered
 * last, after every key is registered.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;

public class PetUndine : PetBase {
	protected string _aniPrefix;
	protected string _folderPrefix;
	
	#region base method

	/// <summary>
	/// Checks the undine effect table first, and uses the base lookup only when that gives 0 or
	/// less.
	/// </summary>
	override public int GetEffectPathKey(string effectName)
	{
		int ret = PetUndineEffect.GetEffectPathKey(effectName);
		
		if(0 < ret)
		{	return ret;}
		
		return base.GetEffectPathKey(effectName);
	}
	
	//init
	override protected void Awake()
	{
		base.Awake();
		
		_aniPrefix = "ani_pet_undine_";
		_folderPrefix = "Pet/Undine/Animation/";
	}
	
	override public void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		
		// With no mesh object, neither the shadow nor the animation controller is set up.
		if(_PartsController._MeshObject == null)
		{	return;	}
		
		
		//그림자
        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 2.0f, 0, Constants.ShadowType.Default);
		
		
		//Animation 초기화
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		
		// An existing animation controller on the mesh is reused; one is added only when none is
		// present.
		if(_AnimationController == null)
		{	_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();	}
		
		
		_AnimationController.Initialize(this, _aniPrefix, GameUtil.MakeString("Characters/", _folderPrefix));
	}
	
	override public void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new PetUndineGlobalState(this));
		
		//1.Start
		Constants.ObjectState stateKey;
		
		PetUndineStartState startState = new PetUndineStartState(this);
		stateKey = Constants.ObjectState.PetStart;
		_StateMachine.AddState(stateKey, startState);
		
		//2.Active
		PetUndineActiveState activeState = new PetUndineActiveState(this);
		stateKey = Constants.ObjectState.PetActive;
		_StateMachine.AddState(stateKey, activeState);
		
		// Buffs of the first active skill are read once here and handed to the active state.
		List<BuffEvent> activeBuffs = GameUtil.GetBuffs((int)GetPetActiveSkillCode (Constants.enumPetActiveSkillType.Active_1), this);
		activeState.SetActionValue(activeBuffs);
		
		//3.End
		PetUndineEndState endState = new PetUndineEndState(this);
		stateKey = Constants.ObjectState.PetEnd;
		_StateMachine.AddState(stateKey, endState);
		
		
		ChangeState(Constants.ObjectState.PetStart);
	}
	#endregion

	#region event

	override protected void SetSpawnPosition()
	{
		// A null summoner leaves the position and facing unchanged.
		if(_Summoner != null)
		{	
			transform.position = _Summoner.transform.position;
			this.transform.forward = _Summoner.transform.forward;
		}
	}
	
	#endregion

}
