/*
 * Represents an opponent hero in asynchronous PvP. It builds a class-specific actor, registers it
 * with the object manager, and finishes spawning only after shared combat assets load. The
 * four-argument CreateActor stores the user sequence and a typed spawn callback, then defers to
 * the override, which calls that callback and then the plain completion action. DestroyActor
 * removes inventory, runes, pets and the character entry under the same sequence before removing
 * the actor object. Update counts down a pet-skill delay that ResetPetUsable rearms.
 */
using UnityEngine;
using System;

public class AsyncPvpHero : CharacterBase
{
	private Action<AsyncPvpHero>	_spawnCompleteAction;

	public int			_UserSeq											{ get; protected set; }

	private int			_vipLevel;
	public	int			_VipLevel										{ get { return _vipLevel; } }
	private int			_weaponeForgeLevel;
	public	int			_WeaponeForgeLevel								{ get { return _weaponeForgeLevel; } }

	public bool			_usablePetSkill;
	public bool			_initPetSkill;

	protected float		_asyncPvpHeroUsePetDelay;
	protected float		_DefalutUsePetDelay = 60f;

	public void SetOtherInfo(int vipLevel, int weaponeForgeLevel)
	{
		_vipLevel			= vipLevel;
		_weaponeForgeLevel	= weaponeForgeLevel;
	}

	public override void CreateActor(Vector3 respawnPos, Quaternion rotation, Action completeAction)
	{
		// An existing actor makes this a no-op, so a second call neither reloads the prefab nor
		// fires any completion callback.
		if (null != _ActorRoot) return;

		GameObject newActorObject = null;
		// An unrecognised class code returns at the default branch without creating an actor or
		// calling completeAction.
		switch ((Constants.HeroClassCode)_info._CharacterClassCode)
		{
			case Constants.HeroClassCode.Knight:		newActorObject = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(250014, null, true)		as GameObject;		break;
			case Constants.HeroClassCode.Archer:		newActorObject = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(250015, null, true)		as GameObject;		break;
			case Constants.HeroClassCode.Wizard:		newActorObject = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(250016, null, true)	as GameObject;		break;
			case Constants.HeroClassCode.Hammerlin:		newActorObject = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(250017, null, true)	as GameObject;		break;
			case Constants.HeroClassCode.Assassin:		newActorObject = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(250021, null, true)		as GameObject;		break;
			default: return;
		}

		if (null != newActorObject)
		{
			newActorObject.name = _info._Name.ToString();

			// The NavMeshAgent stays disabled from setup until the asynchronous asset load
			// finishes. It is re-enabled in the callback even when _ActorRoot has become null.
			UnityEngine.NavMeshAgent nma = newActorObject.GetComponent<UnityEngine.NavMeshAgent>();
			if (null != nma)
			{
				nma.enabled = false;
			}

			_ActorRoot = newActorObject.GetComponent<Player>();
			if (null != _ActorRoot)
			{
				SingletonGameObjectBase<ObjectManager>.Instance.AddObject(_info._Sequence, _ActorRoot, false);

				_ActorRoot.PrepareAssets();
				_ActorRoot.Setup(this);
				SingletonBase<GameInfo>.Instance.ToggleAutoPlay(_ActorRoot, false);
				// The rest of the spawn runs in this callback, so callers must not assume the
				// actor is spawned when CreateActor returns.
				SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadSharingCombatAssets(
					() =>
					{
						if (null != _ActorRoot)
						{
							// 캐릭터 시점과 Pet API시점이 다름.
							HeroActorPartsController heroController = _ActorRoot._PartsController as HeroActorPartsController;
							if (null != heroController)
							{
								heroController._Vipcode = SingletonGameObjectBase<VipBenefitInfo>.Instance.GetVipCode(_vipLevel);
							}

							_ActorRoot.Spawn();
							// Vector3.zero skips repositioning, so an actor meant to appear
							// exactly at the origin keeps whatever transform Spawn left.
							if (respawnPos != Vector3.zero)
							{
								_ActorRoot.SetTransform(respawnPos, rotation.eulerAngles);
							}
							// Replaces the name set from _info._Name at load with the sequence
							// number.
							_ActorRoot.name = _info._Sequence.ToString();

							if (null != _spawnCompleteAction)
							{
								_spawnCompleteAction(this);
							}

							if (null != completeAction)
							{
								completeAction();
							}
						}

						if (null != nma)
						{
							nma.enabled = true;
						}
					});
			}
		}
	}

	public void CreateActor(int userSeq, Vector3 position, Vector3 look, Action<AsyncPvpHero> spawnCompleteAction)
	{
		_UserSeq					= userSeq;
		_spawnCompleteAction		= spawnCompleteAction;

		// Passing null for the completion action leaves _spawnCompleteAction as the only
		// notification.
		CreateActor(position, Quaternion.LookRotation(look), null);
	}

	public override void DestroyActor()
	{
		// Clearing _initPetSkill stops the pet delay countdown in Update.
		_initPetSkill = false;
		RemoveInven();
		RemoveRunes();
		RemovePets();
		RemoveCharacter();

		// The actor object is destroyed last, after the manager entries keyed by the same sequence
		// are removed.
		DestoryObject();
	}

	public void RemoveInven()
	{
		SingletonBase<ItemManager>.Instance.RemoveInven(_info._Sequence);
	}

	public void RemoveRunes()
	{
		SingletonBase<RuneManager>.Instance.RemoveOtherEquipRunes(_info._Sequence);
	}

	public void RemovePets()
	{
		SingletonGameObjectBase<PetManager>.Instance.RemovePetList(_info._Sequence);
	}

	public void RemoveCharacter()
	{
		SingletonGameObjectBase<CharacterManager>.Instance.RemoveCharacter(_Info._Sequence);
	}

	public void DestoryObject()
	{
		if (null != _ActorRoot)
		{
			SingletonGameObjectBase<ObjectManager>.Instance.DestroyObject(_ActorRoot._UniqueCode);
		}
	}

	public override void Update()
	{
		// The countdown runs only after _initPetSkill is set and only until the skill becomes
		// usable. For example, after ResetPetUsable the 60-second delay drains by Time.deltaTime
		// each frame and sets _usablePetSkill once it reaches zero or below.
		if(_initPetSkill && !_usablePetSkill)
		{
			_asyncPvpHeroUsePetDelay -= Time.deltaTime;
			if(_asyncPvpHeroUsePetDelay <= 0.0f)
			{
				_usablePetSkill = true;
			}
		}
	}

	public void ResetPetUsable()
	{
		_usablePetSkill = false;
		_asyncPvpHeroUsePetDelay = _DefalutUsePetDelay;
	}
}
