/*
 * Phoenix pet, made up of static sound and effect key tables, the pet object, and a start state
 * that forwards straight to the active state. Setup places the pet behind its summoner and reads
 * the active skill's buffs to set its move values. It then hands the buffs to the active state and
 * enters that state directly.
 */
using System.Collections.Generic;
using UnityEngine;
using static OBTARIX.DataTable;
using OBTARIX;

public class PetPhoenixSound
{
	private static int[] _soundPaths = null;
	
	private static void SetSounds()
	{
		if (_soundPaths == null)
		{
			// The array is created on the first call only, and every call returns that same array.
			_soundPaths = new int[]
				{
					453300,
				};
		}
	}
	
	public static int[] GetSoundPaths()
	{
		SetSounds();
		return _soundPaths;
	}
}

public class PetPhoenixEffect
{
	protected static Dictionary<string, int> _effectPathKeys = new Dictionary<string, int>();

	private static void SetEffects()
	{
		// This runs only while the table is empty, since a second run would throw on duplicate
		// names.
		_effectPathKeys.Add("atk01", 564700);
		_effectPathKeys.Add("field", 564701);
		_effectPathKeys.Add("filter", 564702);
    }

	public static int[] GetEffectPaths()
	{
		if (_effectPathKeys.Count == 0)
		{
			SetEffects();
		}
		
		return GenericHelper.DicToArray(_effectPathKeys.Values);
	}

	public static int GetEffectPathKey(string effectName)
	{
		if (_effectPathKeys.Count == 0)
		{
			SetEffects();
		}
		
		return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
	}
}

public class PetPhoenix : PetBase
{
	protected string _aniPrefix;
	protected string _folderPrefix;
	
	public float _MoveVelocity { get; protected set; }
	public float _MoveLength { get; protected set; }

    public PetPhoenix()
    {
    }
	
	public override int GetEffectPathKey(string effectName)
	{
		int key = PetPhoenixEffect.GetEffectPathKey(effectName);
		// A key of 0 means the phoenix table lacks the name, so PetBase resolves it.
		return 0 < key ? key : base.GetEffectPathKey(effectName);
	}

	protected override void Awake()
	{
		base.Awake();
		
		_aniPrefix = "ani_pet_phoenix_";
		_folderPrefix = "Pet/Phoenix/Animation/";
	}
	
	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		
		// Without a mesh object nothing more is set up. Unlike the nine-tails and orc shaman, no
		// shadow is created here.
		if (_PartsController._MeshObject == null)
		{
			return;
		}
		
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if (_AnimationController == null)
		{
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}
		_AnimationController.Initialize(this, _aniPrefix, "Characters/" + _folderPrefix);
	}
	
	protected override void SetSpawnPosition()
	{
		if (_Summoner != null)
		{
			// The pet spawns 0.1 units (10 × 0.01) behind the summoner, facing the same way.
			transform.position = _Summoner.transform.position - _Summoner.transform.forward * 10.0f * 0.01f;
			transform.forward = _Summoner.transform.forward;
		}
	}

	protected override void InitObjectRootComponent()
	{
		// Only the move controller and audio are set up, without calling the base version.
		_MoveController = gameObject.AddComponent<ActorMoveController>();
		_MoveController.Init(this);

		InitAudioComponent();
	}
	
	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new PetPhoenixGlobalState(this));

		PetPhoenixStartState startState = new PetPhoenixStartState(this);
		_StateMachine.AddState(Constants.ObjectState.PetStart, startState);

		PetPhoenixActiveState activeState = new PetPhoenixActiveState(this);
		_StateMachine.AddState(Constants.ObjectState.PetActive, activeState);
		
		List<BuffEvent> buffEvents = GameUtil.GetBuffs(
			(int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "active_skill_code"), this);
		
		// _MoveVelocity takes the damage buff's total time and _MoveLength its reach. The last
		// damage buff in the list wins, and both stay 0 if there is none.
		for (int i = 0, count = buffEvents.Count; i < count; ++i)
		{
			if (Buff.IsDamageBuff(buffEvents[i]._BuffCode))
			{
				_MoveVelocity = buffEvents[i]._BuffTotalTime;
				_MoveLength = buffEvents[i]._BuffReach;
			}
		}
		
		activeState.SetActionValue(buffEvents);

		PetPhoenixEndState endState = new PetPhoenixEndState(this);
		_StateMachine.AddState(Constants.ObjectState.PetEnd, endState);
		
		// Setup enters PetActive directly rather than passing through PetStart.
		ChangeState(Constants.ObjectState.PetActive);
	}
}

public class PetPhoenixGlobalState : PetGlobalState
{
    public PetPhoenixGlobalState(PetBase owner) : base(owner)
    {
    }
	
	public override bool OnMessage(object sender, BaseEvent evt)
	{
		return base.OnMessage(sender, evt);
	}
}

public class PetPhoenixStartState : PetStartState
{
	public PetPhoenixStartState(PetBase owner) : base(owner)
	{
    }
	
    public override void Enter()
	{
		// Entering the start state goes straight to the active state without calling base Enter.
		_owner.ChangeState(Constants.ObjectState.PetActive);
    }
}
