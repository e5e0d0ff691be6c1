/*
 * Stands in for a remote player in a P2P session. CreateActor loads the hero prefab for the
 * player's class and registers the actor under its sequence. It binds the class-specific state
 * handler, then spawns and places the actor once the shared combat assets have loaded. After that,
 * Play and SetSmoothMove pass remote acts and moves to the handler, and each returns false while
 * there is no handler. DestroyActor clears the per-sequence data that other managers keep and then
 * destroys the scene object.
 */
using UnityEngine;
using System;

/// <summary>
/// Remote player of a P2P session (party, PvP): its actor is driven by the acts the other side
/// sends, through the P2PPuppetStateHandler of the class puppet actor.
/// </summary>
public class P2PPuppet : CharacterBase
{
	public int			_UserSeq										{ get; protected set; }

	private int			_vipLevel;
	public	int			_VipLevel										{ get { return _vipLevel; } }
	private int			_weaponeForgeLevel;
	public	int			_WeaponeForgeLevel								{ get { return _weaponeForgeLevel; } }

	/// <summary>
	/// Returns the handler only when the actor root is one of the five puppet classes; any other
	/// actor type, or no actor, gives null.
	/// </summary>
	public P2PPuppetStateHandler StateHandle
	{
		get
		{
			if (null == _ActorRoot) return null;

			P2PPuppetKnight knight = _ActorRoot as P2PPuppetKnight;
			if (null != knight) return knight.StateHandle;
			P2PPuppetArcher archer = _ActorRoot as P2PPuppetArcher;
			if (null != archer) return archer.StateHandle;
			P2PPuppetWizard wizard = _ActorRoot as P2PPuppetWizard;
			if (null != wizard) return wizard.StateHandle;
			P2PPuppetHammerlin hammerlin = _ActorRoot as P2PPuppetHammerlin;
			if (null != hammerlin) return hammerlin.StateHandle;
			P2PPuppetAssassin assassin = _ActorRoot as P2PPuppetAssassin;
			if (null != assassin) return assassin.StateHandle;
			return null;
		}
	}

	public void SetOtherInfo(int vipLevel, int weaponeForgeLevel)
	{
		_vipLevel			= vipLevel;
		_weaponeForgeLevel	= weaponeForgeLevel;
	}

	public override void CreateActor(Vector3 respawnPos, Quaternion rotation, Action completeAction)
	{
		// An actor that already exists is kept, so a repeated call does nothing.
		if (null != _ActorRoot) return;

		GameObject newActorObject = null;
		switch ((Constants.HeroClassCode)_info._CharacterClassCode)
		{
			case Constants.HeroClassCode.Knight:		newActorObject = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(250008, null, true)	as GameObject;		break;
			case Constants.HeroClassCode.Archer:		newActorObject = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(250009, null, true)	as GameObject;		break;
			case Constants.HeroClassCode.Wizard:		newActorObject = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(250010, null, true)	as GameObject;		break;
			case Constants.HeroClassCode.Hammerlin:		newActorObject = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(250013, null, true)	as GameObject;		break;
			case Constants.HeroClassCode.Assassin:		newActorObject = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(250020, null, true)	as GameObject;		break;
			// A class code not listed here creates nothing.
			default: return;
		}

		if (null == newActorObject) return;

		newActorObject.name = _info._Name.ToString();

		UnityEngine.NavMeshAgent nma = newActorObject.GetComponent<UnityEngine.NavMeshAgent>();
		if (null != nma)
		{
			// The agent stays disabled until the load callback below has spawned and placed the
			// actor.
			nma.enabled = false;
		}

		_ActorRoot = newActorObject.GetComponent<Player>();
		if (null == _ActorRoot) return;

		// The actor is registered with the object manager under the player's sequence before it is
		// set up.
		SingletonGameObjectBase<ObjectManager>.Instance.AddObject(_info._Sequence, _ActorRoot, false);

		// The states built at Spawn read the handler's owner, so the handler is bound first.
		if (null != StateHandle)
		{
			StateHandle.Init(_ActorRoot);
		}

		// Assets are prepared and Setup is given this puppet before the shared combat assets are
		// loaded.
		_ActorRoot.PrepareAssets();
		_ActorRoot.Setup(this);
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadSharingCombatAssets(
			() =>
			{
				if (null != _ActorRoot)
				{
					HeroActorPartsController heroController = _ActorRoot._PartsController as HeroActorPartsController;
					if (null != heroController)
					{
						// The VIP code is derived from the level stored by SetOtherInfo, so
						// SetOtherInfo must be called before this callback runs.
						heroController._Vipcode = SingletonGameObjectBase<VipBenefitInfo>.Instance.GetVipCode(_vipLevel);
					}

					_ActorRoot.Spawn();
					// A zero position means the actor keeps the place that Spawn gave it.
					if (respawnPos != Vector3.zero)
					{
						_ActorRoot.SetTransform(respawnPos, rotation.eulerAngles);
					}
					// The object's name becomes the sequence, which replaces the display name set
					// before loading.
					_ActorRoot.name = _info._Sequence.ToString();

					// The act the handler holds starts where the actor was placed.
					if (null != StateHandle)
					{
						StateHandle._CurAct._position = _ActorRoot.transform.position;
						StateHandle._CurAct._direction = _ActorRoot.transform.forward;
					}

					if (null != completeAction)
					{
						completeAction();
					}
				}

				// The agent is re-enabled even when the actor root has become null.
				if (null != nma)
				{
					nma.enabled = true;
				}
			});
	}

	public void CreateActor(int userSeq, Vector3 position, Vector3 look, Action completeAction)
	{
		_UserSeq = userSeq;
		// The look vector is turned into a rotation that faces along it.
		CreateActor(position, Quaternion.LookRotation(look), completeAction);
	}

	/// <summary>
	/// Plays an act received from the remote side; false when the actor is not ready.
	/// </summary>
	public bool Play(P2PPuppetAct act)
	{
		P2PPuppetStateHandler handle = StateHandle;
		// A null act is rejected as well, so a caller can tell that the act was not played.
		if (null == handle || null == act) return false;

		handle.Play(act);
		return true;
	}

	public bool SetSmoothMove(Vector3 pos, Vector3 dir)
	{
		P2PPuppetStateHandler handle = StateHandle;
		if (null == handle) return false;

		handle.SetSmoothMove(pos, dir);
		return true;
	}

	public void Levelup(LevelType levelType, int level)
	{
		// The level is stored in the info even when no actor exists yet, so it is available once
		// the actor is created.
		_info._Levels[(int)levelType]._Value = level;

		if (null == _ActorRoot) return;

		_ActorRoot.SetLevel(level, levelType);
		_ActorRoot.Levelup(levelType);
	}

	/// <summary>
	/// Clears what the managers keep for this sequence, then destroys the scene object.
	/// </summary>
	public override void DestroyActor()
	{
		SingletonBase<ItemManager>.Instance.RemoveInven(_info._Sequence);
		SingletonBase<RuneManager>.Instance.RemoveOtherEquipRunes(_info._Sequence);
		SingletonGameObjectBase<PetManager>.Instance.RemovePetList(_info._Sequence);
		SingletonGameObjectBase<CharacterManager>.Instance.RemoveCharacter(_info._Sequence);

		if (null != _ActorRoot)
		{
			// The scene object is destroyed through the object manager by its unique code, not by
			// its sequence.
			SingletonGameObjectBase<ObjectManager>.Instance.DestroyObject(_ActorRoot._UniqueCode);
		}
	}
}
