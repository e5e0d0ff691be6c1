/*
 * A bugbear wizard pet with its own animation folder, shadow and effect table. It registers start,
 * active and end states, with the active state's buffs taken from "active_skill_code". It spawns
 * just behind its summoner, snapped onto the NavMesh when possible.
 */
using UnityEngine;

public class PetBugbearWizard : PetBase
{
	#region Fields
	protected string _aniPrefix;
	protected string _folderPrefix;
	#endregion

	#region Methods
	public override int GetEffectPathKey(string effectName)
	{
		// The wizard table comes first, then PetBase's pet-common table and the actor lookup.
		int ret = PetBugbearWizardEffect.GetEffectPathKey(effectName);
		if(0 < ret) {
			return ret;
		}
	
		return base.GetEffectPathKey(effectName);
	}

	protected override void Awake()
	{
		base.Awake();
		
		_aniPrefix = "ani_pet_bugbear_wizard_";
		_folderPrefix = "Pet/Bugbear_Wizard/Animation/";
	}
	
	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		
		if(_PartsController._MeshObject == null) {
			return;
		}

		// The shadow is 3.5 units, the same as the bugbear soldier's.
		_Shadow = _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 3.5f, 0f, Constants.ShadowType.Default);
		// Uses the plain AnimationControllerBase, added only when the mesh lacks one.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if( _AnimationController == null ) {
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}
		_AnimationController.Initialize(this, _aniPrefix, "Characters/" + _folderPrefix);
	}
	
	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new PetBugbearWizardGlobalState(this));

		PetBugbearWizardStartState start = new PetBugbearWizardStartState(this);
		_StateMachine.AddState(Constants.ObjectState.PetStart, start);

		PetBugbearWizardActiveState action = new PetBugbearWizardActiveState(this);
		_StateMachine.AddState(Constants.ObjectState.PetActive, action);
		// The active state's buffs come from the pet's "active_skill_code" entry, which must exist
		// for this cast.
		action.SetActionValue(GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "active_skill_code"), this));

		PetBugbearWizardEndState end = new PetBugbearWizardEndState(this);
		_StateMachine.AddState(Constants.ObjectState.PetEnd, end);
		
		// Runs after every state is registered, since the start state jumps straight to PetActive.
		ChangeState(Constants.ObjectState.PetStart, true);
	}
	
	protected override void SetSpawnPosition()
	{
		if( _Summoner != null ) {
			// 0.015 units behind the summoner. This is kept unless a NavMesh point within 0.05
			// units is found.
			transform.position = _Summoner.transform.position - _Summoner.transform.forward * 1.5f * 0.01f;

			NavMeshHit hit;
			if(NavMesh.SamplePosition(_Summoner.transform.position - _Summoner.transform.forward * 1.5f * 0.01f, out hit, 0.05f, -1) == true) {
				transform.position = hit.position;
			}
			
			// The pet faces the summoner's direction.
			transform.transform.forward = _Summoner.transform.forward;
		}
	}
	#endregion
}
