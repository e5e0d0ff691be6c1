/*
 * A bugbear soldier pet with its own animation controller type, shadow and effect table. It
 * registers start, active and end states, with the active state's buffs taken from
 * "active_skill_code". It spawns just behind its summoner, snapped onto the NavMesh when possible.
 */
using UnityEngine;

public class PetBugbearSoldier : PetBase
{
	#region Fields
	protected string _aniPrefix;
	protected string _folderPrefix;
	#endregion

	#region Methods
	public override int GetEffectPathKey(string effectName)
	{
		// The bugbear soldier table comes first, then PetBase's chain.
		int ret = PetBugbearSoldierEffect.GetEffectPathKey(effectName);
		if(0 < ret) {
			return ret;
		}
	
		return base.GetEffectPathKey(effectName);
	}

	protected override void Awake()
	{
		base.Awake();
		
		_aniPrefix = "ani_pet_bugbear_minion_";
		_folderPrefix = "Pet/Bugbear_soldier/Animation/";
	}
	
	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		
		if(_PartsController._MeshObject == null) {
			return;
		}

		// The shadow is 3.5 units, a little larger than the basilisk's 3.
		_Shadow = _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 3.5f, 0f, Constants.ShadowType.Default);
		// Uses the BugbearSoldierAnimationController subtype, reusing one already on the mesh if
		// present.
		_AnimationController = _PartsController._MeshObject.GetComponent<BugbearSoldierAnimationController>();
		if( _AnimationController == null ) {
			_AnimationController = _PartsController._MeshObject.AddComponent<BugbearSoldierAnimationController>();
		}
		_AnimationController.Initialize(this, _aniPrefix, "Characters/" + _folderPrefix);
	}
	
	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new PetBugbearSoldierGlobalState(this));

		PetBugbearSoldierStartState start = new PetBugbearSoldierStartState(this);
		_StateMachine.AddState(Constants.ObjectState.PetStart, start);

		// The state's constructor reads _Summoner, so SetPetData must run before InitStateMachine.
		PetBugbearSoldierActiveState action = new PetBugbearSoldierActiveState(this);
		_StateMachine.AddState(Constants.ObjectState.PetActive, action);
		action.SetActionValue( GameUtil.GetBuffs( (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "active_skill_code"), this ) );

		PetBugbearSoldierEndState end = new PetBugbearSoldierEndState(this);
		_StateMachine.AddState(Constants.ObjectState.PetEnd, end);
		
		// Runs after registration, because the start state forwards directly to PetActive.
		ChangeState(Constants.ObjectState.PetStart, true);
	}
	
	protected override void SetSpawnPosition()
	{
		if( _Summoner != null ) {
			// 0.015 units behind the summoner. This is kept unless the NavMesh sample within 0.05
			// units succeeds.
			transform.position = _Summoner.transform.position - _Summoner.transform.forward * 1.5f * 0.01f;

			NavMeshHit hit;
			if(NavMesh.SamplePosition(_Summoner.transform.position - _Summoner.transform.forward * 1.5f * 0.01f, out hit, 0.05f, -1) == true) {
				transform.position = hit.position;
			}
			
			// The pet takes the summoner's facing.
			transform.transform.forward = _Summoner.transform.forward;
		}
	}
	#endregion
}
