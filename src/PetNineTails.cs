/*
 * Nine-tails pet, made up of static sound and effect key tables, the pet object and its four
 * states. On setup the pet spawns just behind its summoner, reads the active skill's buffs and
 * enters the active state at once. The active state plays one skill animation. An 'attack'
 * animation event starts a hit point that creeps forward, and every _Delay seconds an Attack event
 * applies the skill buffs at that point through the object manager. When the animation stops
 * playing, the pet moves to its end state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static OBTARIX.DataTable;
using OBTARIX;

public class PetNineTailsSound
{
	private static int[] _soundPaths = null;
	
	private static void SetSounds()
	{
		// Built once; later calls return the same array.
		if (_soundPaths == null)
		{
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

public class PetNineTailsEffect
{
	protected static Dictionary<string, int> _effectPathKeys = new Dictionary<string, int>();

	private static void SetEffects()
	{
		// Add throws on a duplicate name, so this may only run while the table is empty, which the
		// Count checks below ensure.
		_effectPathKeys.Add("idle", 1345);
		_effectPathKeys.Add("skill01", 1346);
		_effectPathKeys.Add("skill01_field", 1347);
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

public class PetNineTails : PetBase
{
	protected string _aniPrefix;
	protected string _folderPrefix;

	public float _MoveVelocity { get; protected set; }
	public float _MoveLength { get; protected set; }

    public PetNineTails()
    {
    }

	public override int GetEffectPathKey(string effectName)
	{
		int key = PetNineTailsEffect.GetEffectPathKey(effectName);
		// Keys above 0 come from this pet's table. A 0 means the name is unknown here, and PetBase
		// resolves it.
		return 0 < key ? key : base.GetEffectPathKey(effectName);
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		_aniPrefix = "ani_pet_ninetails_";
		_folderPrefix = "pet/ninetails/animation/";
	}
	
	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		
		// Without a mesh object the method stops before creating the shadow or the animation
		// controller.
		if (_PartsController._MeshObject == null)
		{
			return;
		}
		
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 2.0f);
		
		// An existing controller on the mesh is reused, and one is added only if absent. Clips use
		// the ani_pet_ninetails_ prefix and load from SP/Characters/pet/ninetails/animation/.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if (_AnimationController == null)
		{
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}
		_AnimationController.Initialize(this, _aniPrefix, "SP/" + "Characters/" + _folderPrefix);
	}
	
	protected override void SetSpawnPosition()
	{
		if (_Summoner != null)
		{
			// The pet is placed 0.02 units (2 × 0.01) behind the summoner, facing the same way.
			// With no summoner, the position is left as it is.
			transform.position = _Summoner.transform.position - _Summoner.transform.forward * 2.0f * 0.01f;
			transform.forward = _Summoner.transform.forward;
		}
	}
	
	protected override void InitObjectRootComponent()
	{
		_MoveController = gameObject.AddComponent<ActorMoveController>();
		_MoveController.Init(this);

		InitAudioComponent();
	}
	
	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new PetNineTailsGlobalState(this));

		PetNineTailsStartState startState = new PetNineTailsStartState(this);
		_StateMachine.AddState(Constants.ObjectState.PetStart, startState);

		PetNineTailsActiveState activeState = new PetNineTailsActiveState(this);
		_StateMachine.AddState(Constants.ObjectState.PetActive, activeState);
		
		List<BuffEvent> buffEvents = GameUtil.GetBuffs(
			(int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "active_skill_code"), this);
		
		// Each damage buff overwrites the move values, so with several the last one wins. With
		// none, both values stay 0.
		for (int i = 0, count = buffEvents.Count; i < count; ++i)
		{
			if (Buff.IsDamageBuff(buffEvents[i]._BuffCode))
			{
				_MoveVelocity = buffEvents[i]._BuffTotalTime;
				_MoveLength = buffEvents[i]._BuffReach;
			}
		}
		
		activeState.SetActionValue(buffEvents);

		PetNineTailsEndState endState = new PetNineTailsEndState(this);
		_StateMachine.AddState(Constants.ObjectState.PetEnd, endState);
		
		// Setup goes straight to the active state, and the start state, if entered, forwards there
		// too.
		ChangeState(Constants.ObjectState.PetActive);
	}
}

public class PetNineTailsGlobalState : PetGlobalState
{
    public PetNineTailsGlobalState(PetBase owner) : base(owner)
    {
    }
	
	public override bool OnMessage(object sender, BaseEvent evt)
	{
		return base.OnMessage(sender, evt);
	}
}

public class PetNineTailsStartState : PetStartState
{
	public PetNineTailsStartState(PetBase owner) : base(owner)
	{
    }
	
    public override void Enter()
	{
		_owner.ChangeState(Constants.ObjectState.PetActive);
    }
}

public class PetNineTailsActiveState : PetActiveState
{
	protected enum State
	{
		Start,
		Loop,
		End
	}
	
    protected State _state;

	private bool _spawned;
	private float _Speed = 15.0f;
	private float _Delay = 0.1f;
	private float _reach = 20.0f;
	private float _attackDelay;
	private List<Vector3> _attackOffsets;
	private Vector3 _attackStartPos;
	private SimpleEffect _effect;
	private SimpleEffect _fieldEffect;

    public PetNineTailsActiveState(PetBase owner) : base(owner)
    {
    }

    public override void Enter()
    {
		base.Enter();
		
		int skillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "active_skill_code");
		
		// Data table values override the defaults only when positive. A proj_tic of 0 keeps the
		// 0.1 s attack interval, and a proj_spd of 0 keeps speed 15.
		float proj_tic = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skillCode, "proj_tic");
		if (proj_tic > 0.0f)
			_Delay = proj_tic;
		
		float proj_spd = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skillCode, "proj_spd");
		if (proj_spd > 0.0f)
			_Speed = proj_spd;
		
		_attackOffsets = new List<Vector3>();
		// The hit point starts 0.15 units behind the pet and is offset 0.035 units forward, so the
		// first hit lands 0.115 units behind the pet along its facing.
		_attackOffsets.Add(_owner.transform.forward * 0.035f);
		_attackStartPos = _owner.transform.position - _owner.transform.forward * 0.15f;
		
		_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("skill01"), "AssetBundleCacheNoDelete", _owner.transform);
		_fieldEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("skill01_field"), "AssetBundleCacheNoDelete", _owner.transform);
		
		_owner._AnimationController.Play("skill1_all", WrapMode.Once);
	}

    public override void Update()
	{
		// Once the single-play skill animation ends, the state leaves for PetEnd. Attacks run only
		// after the 'attack' event has set _spawned.
		if (!_owner._AnimationController._IsPlaying)
		{
			_owner.ChangeState(Constants.ObjectState.PetEnd);
			return;
		}

		if (_spawned)
		{
			Attack();
		}
    }

	protected void Attack()
	{
		if (!_spawned)
			return;
		
		// move forward
		_attackStartPos += _owner.transform.forward * (_Speed * 0.01f) * Time.deltaTime;
		
		// The hit point advances _Speed × 0.01 units per second, which is 0.15 units/s at the
		// default 15. _attackDelay starts at 0, so the first Attack event fires on the first frame
		// after spawning and then every _Delay seconds.
		_attackDelay -= Time.deltaTime;
		if (_attackDelay <= 0)
		{
			// The hit is raised as an Attack animation event on the owner rather than applied
			// here.
			_owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Attack, 0));
			_attackDelay = _Delay;
		}
	}
	
	public override void Leave()
	{
		base.Leave();
		
		// Clearing _spawned stops attacks if the state is entered again. Both effects are deleted
		// by hash code and their references dropped.
		_spawned = false;
		
		if (_effect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
			_effect = null;
		}
		
		if (_fieldEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_fieldEffect.GetHashCode());
			_fieldEffect = null;
		}
	}

    public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isOnMsg = false;
		
        switch (evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
			{
				AnimationEvent animationEvent = evt as AnimationEvent;
				switch (animationEvent._AniEventType)
				{
					case AnimationEventType.Other:
					{
						if (animationEvent._KeyName == "attack")
						{
							_spawned = true;
							isOnMsg = true;
						}
						break;
					}
					case AnimationEventType.Attack:
					{
						// With no living summoner, the event is consumed and no buffs are applied.
						if (_owner._Summoner == null || _owner._Summoner._IsDie)
						{
							return true;
						}
						
						List<BuffEvent> buffEvents = GameUtil.CloneBuffList(_BuffEvents);
						_owner.SetSendBuffEvents(buffEvents);
						
						for (int i = 0, count = buffEvents.Count; i < count; ++i)
						{
							// _reach is read from the first buff before any scaling, then every
							// buff's reach is set to _reach × 0.01, so a reach of 20 becomes 0.2.
							// Damage buffs get zero total and tick time.
							if (i == 0)
								_reach = buffEvents[i]._BuffReach;
							
							if (Buff.IsDamageBuff(buffEvents[i]._BuffCode))
							{
								buffEvents[i]._BuffTotalTime = 0;
								buffEvents[i]._BuffTickTime = 0;
							}
							buffEvents[i]._BuffReach = _reach * 0.01f;
						}
						
						// offset from player's position
						Vector3 pos = _attackOffsets[0] + _attackStartPos;
						
						// Buffs are applied at the moving hit point along the pet's facing, and
						// hitting at least one target shakes the camera.
						List<ObjectBase> targets = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEvents, pos, _owner.transform.forward);
						if (0 < targets.Count)
						{
							ShakeCamera(true);
						}
						
						isOnMsg = true;
						break;
					}
				}
				break;
			}
		}
		
		if (isOnMsg)
		{
			return true;
		}
		
		// Events not handled above, including Other events without the 'attack' key, go to the
		// base active state.
		return base.OnMessage(senderObj, evt);
    }
}

public class PetNineTailsEndState : PetEndState
{
    public PetNineTailsEndState(PetBase owner) : base(owner)
    {
    }
	
    public override void Enter()
    {
		base.Enter();
    }
}
