/*
 * Orc shaman pet, made up of a static effect key table, the pet object and its states. The pet
 * spawns on its summoner's position and enters the start state. Its active state steps the pet
 * back slightly and plays one skill animation. Attack events from that animation drive the skill:
 * key 0 applies the second active skill's buffs, and key 1 spawns an effect on the summoner and
 * applies the first active skill's buffs, aiming friendly-target buffs at the summoner. Leaving
 * the active state deletes that effect.
 */
using System.Collections.Generic;
using UnityEngine;
using static OBTARIX.DataTable;
using OBTARIX;

public class PetOrcShamanSound
{
	private static int[] _soundPaths = null;
	
	private static void SetSounds()
	{
		if (_soundPaths == null)
		{
			// Built once as a zero-length array, not null, and later calls return the same array.
			_soundPaths = new int[]
				{
				};
		}
	}
	
	public static int[] GetSoundPaths()
	{
		SetSounds();
		return _soundPaths;
	}
}

public class PetOrcShamanEffect
{
	protected static Dictionary<string, int> _effectPathKeys = new Dictionary<string, int>();

	private static void SetEffects()
	{
		// This runs only while the table is empty, since Add would throw on a repeated name.
		_effectPathKeys.Add("skill", 565106);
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

public class PetOrcShaman : PetBase
{
	protected string _aniPrefix;
	protected string _folderPrefix;

    public PetOrcShaman()
    {
    }

	public override int GetEffectPathKey(string effectName)
	{
		int key = PetOrcShamanEffect.GetEffectPathKey(effectName);
		// A name missing here gives 0, which sends the lookup to PetBase.
		return 0 < key ? key : base.GetEffectPathKey(effectName);
	}
	
	protected override void Awake()
	{
		base.Awake();

		_aniPrefix = "pet_orcshaman_";
		_folderPrefix = "Pet/orc_shaman/Animation/";
	}
	
	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		
		// Without a mesh object, no shadow or animation controller is made. Otherwise clips load
		// from Characters/Pet/orc_shaman/Animation/ with the pet_orcshaman_ prefix.
		if (_PartsController._MeshObject == null)
		{
			return;
		}
		
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 2.0f);
		
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if (_AnimationController == null)
		{
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}
		_AnimationController.Initialize(this, _aniPrefix, "Characters/" + _folderPrefix);
	}

    public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new PetOrcShamanGlobalState(this));

		PetOrcShamanStartState startState = new PetOrcShamanStartState(this);
		_StateMachine.AddState(Constants.ObjectState.PetStart, startState);

		PetOrcShamanActiveState activeState = new PetOrcShamanActiveState(this);
		_StateMachine.AddState(Constants.ObjectState.PetActive, activeState);
		// The Active_1 buffs are stored on the state here, while the Active_2 buffs are fetched
		// when the event arrives.
		activeState.SetActionValue(
			GameUtil.GetBuffs(GetPetActiveSkillCode(Constants.enumPetActiveSkillType.Active_1), this));

		PetOrcShamanEndState endState = new PetOrcShamanEndState(this);
		_StateMachine.AddState(Constants.ObjectState.PetEnd, endState);

		// Setup begins in PetStart, which here keeps the base start state's behaviour.
		ChangeState(Constants.ObjectState.PetStart);
	}
	
	protected override void SetSpawnPosition()
	{
		if (_Summoner != null)
		{
			// The pet takes the summoner's exact position and facing. With no summoner, nothing
			// changes.
			transform.position = _Summoner.transform.position;
			transform.transform.forward = _Summoner.transform.forward;
		}
	}
}

public class PetOrcShamanGlobalState : PetGlobalState
{
    public PetOrcShamanGlobalState(PetBase owner) : base(owner)
    {
    }
	
	public override bool OnMessage(object sender, BaseEvent evt)
	{
		return base.OnMessage(sender, evt);
	}
}

public class PetOrcShamanStartState : PetStartState
{
	public PetOrcShamanStartState(PetBase owner) : base(owner)
	{
    }
}

public class PetOrcShamanActiveState : PetActiveState
{
	protected SimpleEffect _startEffect;
	
    public PetOrcShamanActiveState(PetBase owner) : base(owner)
    {
    }

    public override void Enter()
    {
		base.Enter();
		
		// The pet steps 0.025 units backward along its facing before the skill animation plays
		// once.
		_owner.transform.position -= _owner.transform.forward * 0.025f;
		_owner._AnimationController.Play("skill1", WrapMode.Once);
    }
	
	private void AttachEffects()
	{
		if (_owner._Summoner != null)
		{
			// The effect is created at the summoner's transform, then parented under the
			// EffectManager's transform. With no summoner, no effect is made.
			_startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("skill"), "AssetBundleCacheNoDelete", _owner._Summoner.transform);
			if (_startEffect != null)
			{
				_startEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.transform);
			}
		}
	}

	private void DeleteEffects()
	{
		if (_startEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEffect.GetHashCode());
			_startEffect = null;
		}
	}
	
	public override void Leave()
	{
		base.Leave();

		DeleteEffects();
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
					case AnimationEventType.Attack:
					{
						// A missing or dead summoner consumes the event, and no buffs are applied.
						if (_owner._Summoner == null || _owner._Summoner._IsDie)
						{
							return true;
						}
						
						if (animationEvent._KeyIndex == 0)
						{
							// For key 0, Active_2 buffs built with both the pet and its summoner
							// are recorded as sent and then distributed.
							List<BuffEvent> buff = GameUtil.GetBuffs(_owner.GetPetActiveSkillCode(Constants.enumPetActiveSkillType.Active_2), _owner, _owner._Summoner);
							
							_owner.SetSendBuffEvents(buff);
							
							SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buff);
							
							isOnMsg = true;
						}
						else if (animationEvent._KeyIndex == 1)
						{
							AttachEffects();
							
							// For key 1, Active_1 buffs are built from the summoner, and any with
							// target type MySelf_Friend get the summoner as their target. A null
							// list skips the retargeting.
							List<BuffEvent> buff = GameUtil.GetBuffs(_owner.GetPetActiveSkillCode(Constants.enumPetActiveSkillType.Active_1), _owner._Summoner);
							if (buff != null)
							{
								for (int i = 0; i < buff.Count; i++)
								{
									if (buff[i]._TargetType == BuffTargrtType.MySelf_Friend)
									{
										buff[i]._Target = _owner._Summoner;
									}
								}
							}

							_owner.SetSendBuffEvents(buff);
							
							SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buff);
							
							isOnMsg = true;
						}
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
		
		// Other key indices and other event types fall through to the base active state.
		return base.OnMessage(senderObj, evt);
    }
}

public class PetOrcShamanEndState : PetEndState
{
    public PetOrcShamanEndState(PetBase owner) : base(owner)
    {
    }
}
