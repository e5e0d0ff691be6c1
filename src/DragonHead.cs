/*
 * Builds the dragon head trap, its sound and effect id tables, and its startup. The mesh's
 * animation controller is found or added, then initialized with a clip prefix and an asset path.
 * The state machine is filled from either the solo set or the party set of states and starts idle.
 * Update does nothing until creation is complete and the object is active. It then retries Init
 * each frame until both the fire and smog anchor transforms are found, and only after that runs
 * the base update.
 */
using UnityEngine;

public class DragonHeadSound
{
	private static int[] _soundPaths;

	private static void SetSounds()
	{
		if (_soundPaths == null)
		{
			_soundPaths = new int[1] { 454401 };
		}
	}

	public static int[] GetSoundPaths()
	{
		SetSounds();
		return _soundPaths;
	}
}
public class DragonHeadEffect
{
	private static int[] _effectPaths;

	private static void SetEffects()
	{
		if (_effectPaths == null)
		{
			_effectPaths = new int[2] { 563200, 563201 };
		}
	}

	public static int[] GetEffectPaths()
	{
		SetEffects();
		return _effectPaths;
	}
}
public class DragonHead : TrapBase
{
	public Transform fireRoot { get; protected set; }

	public Transform smogRoot { get; protected set; }

	public bool _isInit { get; protected set; }

	public override void InitMeshObjectComponent()
	{
		// The search order is: a controller on the mesh, then one in its children, then a new
		// controller added to the object that holds an Animation component found on the mesh or
		// its children.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if (_AnimationController == null)
		{
			_AnimationController = _PartsController._MeshObject.GetComponentInChildren<AnimationControllerBase>();
		}
		if (_AnimationController == null)
		{
			Animation animation = _PartsController._MeshObject.GetComponent<Animation>();
			if (animation == null)
			{
				animation = _PartsController._MeshObject.GetComponentInChildren<Animation>();
			}
			_AnimationController = animation.gameObject.AddComponent<AnimationControllerBase>();
		}
		_AnimationController.Initialize(this, "dragon_head01_", "Characters/Monster/Prop_monster/Dragon_head/Animation/");
	}

	public override void InitStateMachine()
	{
		// Party play uses the Obdenia states and adds a ready-order state that solo play does not
		// use.
		if (!SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
		{
			_StateMachine.SetGlobalState(new DragonHeadGlobalState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonIdle, new DragonHeadIdleState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonAttack, new DragonHeadAttackState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonAttackDelay, new DragonHeadAttackDelayState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonEnd, new DragonHeadEndGameState(this));
		}
		else
		{
			_StateMachine.SetGlobalState(new ObdeniaDragonHeadGlobalState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonIdle, new ObdeniaDragonHeadIdleState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonAttack, new ObdeniaDragonHeadAttackState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonAttackDelay, new ObdeniaDragonHeadAttackDelayState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonEnd, new ObdeniaDragonHeadEndGameState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonReadyOrder, new ObdeniaDragonHeadReadyOrderState(this));
		}
		// Both sets register CommonIdle, so the start state exists in either mode.
		ChangeState(Constants.ObjectState.CommonIdle, true);
	}

	public override int GetEffectPathKey(string effectName)
	{
		// Names are matched ignoring case. Any name other than fire or smog leaves the key at 0
		// and falls back to the base lookup; for example, Fire returns the first table id, while
		// Spark returns the base result.
		int pathKey = 0;
		switch (effectName.ToLower())
		{
		case "fire":
			pathKey = DragonHeadEffect.GetEffectPaths()[0];
			break;
		case "smog":
			pathKey = DragonHeadEffect.GetEffectPaths()[1];
			break;
		}
		if (pathKey == 0)
		{
			return base.GetEffectPathKey(effectName);
		}
		return pathKey;
	}

	protected override void Update()
	{
		if (!_IsCompleteCreate || !_IsActive)
		{
			return;
		}
		// base.Update runs only after Init has succeeded; until then, each frame only retries the
		// lookups.
		if (!_isInit)
		{
			Init();
		}
		else
		{
			base.Update();
		}
	}

	protected void Init()
	{
		fireRoot = GameUtil.FindTransformByName(base.transform, "Root_dragonHead");
		// An early return leaves _isInit false, so the search repeats on the next frame. Smog is
		// searched for only after fire has been found.
		if (fireRoot == null)
		{
			return;
		}
		smogRoot = GameUtil.FindTransformByName(base.transform, "effect_dummy");
		if (smogRoot == null)
		{
			return;
		}
		_isInit = true;
	}
}
