/*
 * A basilisk pet that loads its own animations and shadow and looks up its own effect keys first.
 * It registers start, active and end states, with the active state's buffs taken from the pet's
 * "active_skill_code". It spawns just behind its summoner, snapped onto the NavMesh when possible.
 */
using UnityEngine;

public class PetBasilisk : PetBase
{
	#region Fields
	/// <summary>
	/// Set in Awake and passed to the animation controller, which runs later, in
	/// InitMeshObjectComponent.
	/// </summary>
	protected string _aniPrefix;
	protected string _folderPrefix;
	#endregion

	#region Methods
	public override int GetEffectPathKey(string effectName)
	{
		// The basilisk table is tried before PetBase's pet-common table and then the actor lookup.
		int ret = PetBasiliskEffect.GetEffectPathKey(effectName);
		if(0 < ret) {
			return ret;
		}
	
		return base.GetEffectPathKey(effectName);
	}

	protected override void Awake()
	{
		base.Awake();
		
		_aniPrefix = "ani_pet_basilisk_";
		_folderPrefix = "Pet/Basilisk/Animation/";
	}
	
	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		
		if(_PartsController._MeshObject == null) {
			return;
		}

		// Shadow of size 3; the extra 0.01 in local z scale stretches it slightly along its depth.
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 3f, 0f, Constants.ShadowType.Default);
		_Shadow.transform.localScale += new Vector3(0f, 0f, 0.01f);

		// An existing controller on the mesh is reused; one is added only if none is present.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if( _AnimationController == null ) {
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}
		_AnimationController.Initialize(this, _aniPrefix, "Characters/" + _folderPrefix);
	}
	
	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new PetBasiliskGlobalState(this));

		PetBasiliskStartState start = new PetBasiliskStartState(this);
		_StateMachine.AddState(Constants.ObjectState.PetStart, start);

		PetBasiliskActiveState action = new PetBasiliskActiveState(this);
		_StateMachine.AddState(Constants.ObjectState.PetActive, action);
		// The active state's buffs come from the skill named by "active_skill_code". This GetData
		// cast needs that entry to exist.
		action.SetActionValue( GameUtil.GetBuffs( (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "active_skill_code"), this ) );

		PetBasiliskEndState end = new PetBasiliskEndState(this);
		_StateMachine.AddState(Constants.ObjectState.PetEnd, end);
		
		// Called only after all three states are registered, because the start state switches
		// straight to PetActive on entry.
		ChangeState(Constants.ObjectState.PetStart, true);
	}

	protected override void SetSpawnPosition()
	{
		if( _Summoner != null ) {
			// 1.5 × 0.01 places the pet 0.015 units behind the summoner. This is kept if NavMesh
			// sampling fails.
			transform.position = _Summoner.transform.position - _Summoner.transform.forward * 1.5f * 0.01f;

			NavMeshHit hit;
			// Samples within 0.05 units on every area mask (-1); on success the pet snaps to the
			// nearest NavMesh point.
			if(NavMesh.SamplePosition(_Summoner.transform.position - _Summoner.transform.forward * 1.5f * 0.01f, out hit, 0.05f, -1) == true) {
				transform.position = hit.position;
			}
			
			// The pet faces the same way as its summoner.
			transform.transform.forward = _Summoner.transform.forward;
		}
	}
	#endregion
}
