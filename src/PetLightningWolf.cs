/*
 * Defines the lightning wolf pet. Static tables list its sound and effect path keys, and
 * PetLightningWolf resolves effect names through them before the base lookup. It also sets up its
 * shadow and animation controller, builds its state machine, and places itself in front of its
 * summoner. The active state's buffs come from the data table's active_skill_code for this object,
 * and the machine starts in PetStart.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetLightningWolfSound
{
	/// <summary>
	/// Built on the first GetSoundPaths call and reused afterwards; it holds one sound key.
	/// </summary>
	private static int[] _soundPaths = null;
	
	private static void SetSounds()
	{
		if ( _soundPaths == null )
		{
			_soundPaths = new int[]
			{
				453200
			};
		}
	}
	
	public static int[] GetSoundPaths()
	{
		SetSounds();
		return _soundPaths;
	}
}

public class PetLightningWolfEffect {
	/// <summary>
	/// Filled on the first lookup. Names not in the table map to 0, which makes PetLightningWolf
	/// fall back to the base lookup.
	/// </summary>
	protected static Dictionary<string, int> _effectPathKeys = new Dictionary<string, int>();
	
	private static void SetEffects() {
		_effectPathKeys.Add("atk01", 564600);
	}
	
	public static int[] GetEffectPaths() {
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

public class PetLightningWolf : PetBase {
	protected string _aniPrefix;
	protected string _folderPrefix;

	public PetLightningWolf() {
	}

	public override int GetEffectPathKey(string effectName) {
		int effectPathKey = PetLightningWolfEffect.GetEffectPathKey(effectName);
		if (0 < effectPathKey) {
			return effectPathKey;
		}

		return base.GetEffectPathKey(effectName);
	}

	protected override void Awake() {
		base.Awake();

		_aniPrefix = "ani_pet_lightning_wolf_";
		_folderPrefix = "Pet/Lightning-wolf/Animation/";
	}

	public override void InitMeshObjectComponent() {
		base.InitMeshObjectComponent ();

		if (_PartsController._MeshObject == null) {
			return;
		}

		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 2.0f, 0.0f, Constants.ShadowType.Default);

		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if (_AnimationController == null) {
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}

		// Clips load from "Characters/Pet/Lightning-wolf/Animation/" with the
		// "ani_pet_lightning_wolf_" prefix. Both are set in Awake, so Awake must run first.
		_AnimationController.Initialize(this, _aniPrefix, GameUtil.MakeString("Characters/", _folderPrefix));
	}

	public override void InitStateMachine() {
		_StateMachine.SetGlobalState(new PetLightningWolfGlobalState(this));
		
		PetLightningWolfStartState startState = new PetLightningWolfStartState(this);
		_StateMachine.AddState(Constants.ObjectState.PetStart, startState);
		
		PetLightningWolfActiveState activeState = new PetLightningWolfActiveState(this);
		_StateMachine.AddState(Constants.ObjectState.PetActive, activeState);
		activeState.SetActionValue( GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "active_skill_code"), this) );

		PetLightningWolfEndState endState = new PetLightningWolfEndState(this);
		_StateMachine.AddState(Constants.ObjectState.PetEnd, endState);
		
		ChangeState(Constants.ObjectState.PetStart);
	}
	
	protected override void SetSpawnPosition() {
		if (_Summoner != null) {
			// Places the wolf 1.5 * 0.01 = 0.015 units in front of the summoner, snapped to
			// NavMesh within 0.05 when a point exists. The wolf faces the same way as the
			// summoner.
			transform.position = _Summoner.transform.position 
				+ _Summoner.transform.forward * 1.5f * 0.01f;

			NavMeshHit navHit;
			if (NavMesh.SamplePosition( _Summoner.transform.position 
			                           + _Summoner.transform.forward * 1.5f * 0.01f, out navHit, 0.05f, NavMesh.AllAreas )) {
				transform.position = navHit.position;
			}

			transform.transform.forward = _Summoner.transform.forward;
		}
	}
}
