/*
 * Defines the lich pet. A static table maps effect names to effect path keys, and PetLich looks
 * names up there before falling back to the base lookup. PetLich also sets up its shadow,
 * animation controller, state machine and spawn spot. InitStateMachine registers global, start,
 * active and end states, loads the active state's buffs from the first active skill, and enters
 * PetStart. Awake must run before InitMeshObjectComponent, because it sets the animation prefix
 * and folder used there.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetLichEffect {
	/// <summary>
	/// Shared by all lich pets and filled lazily on first access. Names not in the table map to 0.
	/// </summary>
	protected static Dictionary<string, int> _effectPathKeys = new Dictionary<string, int>();

	private static void SetEffects() {
		_effectPathKeys.Add("atk_start", 564502);
		_effectPathKeys.Add("atk_loop", 564501);
		_effectPathKeys.Add("atk_end", 564500);
		_effectPathKeys.Add("l_hand", 564503);
	}
	
	public static int[] GetEffectPaths() {
		// The Count guard makes the Add calls run once; a second SetEffects call would throw on
		// the duplicate keys.
		if (_effectPathKeys.Count == 0) {
			SetEffects();
		}

		return GenericHelper.DicToArray<int>( _effectPathKeys.Values );
	}

	public static int GetEffectPathKey(string effectName) {
		if (_effectPathKeys.Count == 0) {
			SetEffects();
		}
		
		return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
	}
}

public class PetLich : PetBase {
	protected string _aniPrefix;
	protected string _folderPrefix;
	
	public PetLich() {
	}
	
	public override int GetEffectPathKey(string effectName) {
		int effectPathKey = PetLichEffect.GetEffectPathKey(effectName);
		// Zero means the name is not in the lich table, so the base lookup decides.
		if (0 < effectPathKey) {
			return effectPathKey;
		}
		
		return base.GetEffectPathKey(effectName);
	}
	
	protected override void Awake() {
		base.Awake();

		_aniPrefix = "ani_pet_lich_";
		_folderPrefix = "Pet/Lich/Animation/";
	}
	
	protected override void SetTypes() {
		// The OR keeps any flags already set and adds Pet.
		_ExistType |= Constants.ActorExistType.Pet;
	}
	
	public override void InitMeshObjectComponent() {
		base.InitMeshObjectComponent ();
		
		if (_PartsController._MeshObject == null) {
			return;
		}
		
		_Shadow = _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 2.0f, 0.0f, Constants.ShadowType.Default);
		
		// Reuses an AnimationControllerBase already on the mesh and adds one only if it is
		// missing. Clips load from "Characters/Pet/Lich/Animation/" with the "ani_pet_lich_"
		// prefix.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if (_AnimationController == null) {
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}
		
		_AnimationController.Initialize(this, _aniPrefix, GameUtil.MakeString("Characters/", _folderPrefix));
	}
	
	public override void InitStateMachine() {
		_StateMachine.SetGlobalState(new PetLichGlobalState(this));
		
		PetLichStartState startState = new PetLichStartState(this);
		_StateMachine.AddState(Constants.ObjectState.PetStart, startState);
		
		PetLichActiveState activeState = new PetLichActiveState(this);
		_StateMachine.AddState(Constants.ObjectState.PetActive, activeState);
		// Only Active_1's buffs are given to the active state here; it loads Active_2's buffs
		// itself on Enter.
		activeState.SetActionValue( GameUtil.GetBuffs(GetPetActiveSkillCode(Constants.enumPetActiveSkillType.Active_1), this) );
		
		PetLichEndState endState = new PetLichEndState(this);
		_StateMachine.AddState(Constants.ObjectState.PetEnd, endState);
		
		ChangeState(Constants.ObjectState.PetStart);
	}

	protected override void SetSpawnPosition() {
		if (_Summoner != null) {
			// Places the lich 1.5 * 0.01 = 0.015 units behind the summoner. It then snaps to a
			// NavMesh point within 0.05 of that spot if one exists; otherwise the unsnapped spot
			// stands. The lich faces the same way as the summoner.
			transform.position = _Summoner.transform.position 
				- _Summoner.transform.forward * 1.5f * 0.01f;

			NavMeshHit navHit;
			if (NavMesh.SamplePosition( _Summoner.transform.position 
			                           - _Summoner.transform.forward * 1.5f * 0.01f, out navHit, 0.05f, NavMesh.AllAreas )) {
				transform.position = navHit.position;
			}

			transform.transform.forward = _Summoner.transform.forward;
		}
	}
}
