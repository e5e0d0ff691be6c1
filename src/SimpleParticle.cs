/*
 * Manages one pooled effect object: Init records its ids, gathers child particle systems, particle
 * events and animations, registers with ParticleManager under _Uid, then plays at once or after a
 * QualificationController calls back. Play, Stop and SetPlaySpeed act on those gathered lists, and
 * Update schedules removal once no root system is alive and every particle event has triggered.
 * Removal unregisters from the manager and asks it to delete the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 파티클관련 오브젝트 프리팹에 들어가야 정상적으로 파괴됨
/// 삭제 함수호출 혹은 모든 파티클 잘멈췄으면 파괴함
/// </summary>
public class SimpleParticle : MonoBehaviour
{
    public List<ParticleSystem> _RootParticleSystems { get; protected set; }
public List<ParticleEvent> _ParticleEvents { get; protected set; }
public List<ParticleSystem> _ParticleSystems { get; protected set; }
public List<Animation> _Animations { get; protected set; }

public int _PrefabPathKey { get; protected set; }
public int _Uid { get; protected set; }

public GameObject _RootObject = null;
public GameObject _ThisObj { get; protected set; }
public GameObject _MeshObject { get; protected set; }

public bool _IsAliveChildCheck = false;
public bool _IsClear = true;

protected void InitParticle()
{
	_RootParticleSystems = new List<ParticleSystem>();
	_ParticleEvents = new List<ParticleEvent>();
	_ParticleSystems = new List<ParticleSystem>();
	_Animations = new List<Animation>();

	Animation[] _anims = GetComponentsInChildren<Animation>();
	if (_anims != null)
	{
		for (int iIndex = 0; iIndex < _anims.Length; ++iIndex)
		{
			_Animations.Add(_anims[iIndex]);
		}
	}


	ParticleSystem[] childParticles = GetComponentsInChildren<ParticleSystem>();
	if (childParticles.Length > 0)
	{
		for (int i = 0; i < childParticles.Length; i++)
		{
			_ParticleSystems.Add(childParticles[i]);

			bool isRootParticle = true;

			// A system counts as root only when its parent has no ParticleSystem; Play, Stop and
			// liveness checks use only roots.
			if (childParticles[i].transform.parent != null && childParticles[i].transform.parent.GetComponent<ParticleSystem>() != null)
			{
				isRootParticle = false;
			}

			if (isRootParticle == true)
			{
				_RootParticleSystems.Add(childParticles[i]);
			}
		}
	}

	ParticleEvent[] particleEvents = GetComponentsInChildren<ParticleEvent>();
	// Events are gathered only when at least one particle system exists.
	if (childParticles.Length > 0)
	{
		for (int i = 0; i < particleEvents.Length; i++)
		{
			_ParticleEvents.Add(particleEvents[i]);
		}
	}

	// With no root system nothing can finish playing, so the effect is deleted at once and never
	// registered or played.
	if (_RootParticleSystems.Count == 0)
	{
		SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(this.GetHashCode(), 0f);
		return;
	}

	// Registration is keyed by GetHashCode, which returns _Uid, so Init must set _Uid before this
	// runs.
	if (SingletonGameObjectBase<ParticleManager>.Instance.IsExistParticle(this.GetHashCode()) == false)
	{
		SingletonGameObjectBase<ParticleManager>.Instance.AddParticle(this);
	}

	InitQualification();
}

protected void InitQualification()
{
	QualificationController qualController = GetComponent<QualificationController>();

	if (qualController != null)
	{
		// Stopped first so nothing shows until the controller calls WakeUp.
		Stop();

		qualController.Init(WakeUp);
	}
	else
	{
		WakeUp();
	}
}

protected void WakeUp()
{
	Play();
}

/// <summary>
/// Hides object.GetHashCode with the uid from Init, which the manager uses as the key.
/// </summary>
public int GetHashCode()
{
	return _Uid;
}

public void Init(int uid, GameObject root, GameObject thisObj, GameObject meshObject, int prefabPathKey, System.Action eventAction)
{
	_Uid = uid;
	_RootObject = root;
	_ThisObj = thisObj;
	_MeshObject = meshObject;
	_PrefabPathKey = prefabPathKey;
	InitParticle();

	// Runs after InitParticle fills _ParticleEvents; each event is reset before being bound to
	// this effect and the callback.
	for (int i = 0; i < _ParticleEvents.Count; i++)
	{
		_ParticleEvents[i].Reset();
		_ParticleEvents[i].Init(this, eventAction);
	}
}

public void Play()
{
	for (int iIndex = 0; iIndex < _Animations.Count; ++iIndex)
	{
		foreach (AnimationState state in _Animations[iIndex])
		{
			state.time = 0.0f;
		}
	}
	SetPlaySpeed(1f);

	for (int i = 0; i < _RootParticleSystems.Count; i++)
	{
		if (_RootParticleSystems[i].particleEmitter != null)
		{
			_RootParticleSystems[i].particleEmitter.ClearParticles();
			_RootParticleSystems[i].particleEmitter.emit = true;
		}

		_RootParticleSystems[i].Play();

		// With _IsClear set, leftover particles are cleared right after restarting.
		if (_IsClear == true)
		{
			_RootParticleSystems[i].Clear();
		}
	}
}

public void Stop()
{
	SetPlaySpeed(1f);
	for (int i = 0; i < _RootParticleSystems.Count; i++)
	{
		_RootParticleSystems[i].Stop();
		_RootParticleSystems[i].Clear();
		if (_RootParticleSystems[i].particleEmitter != null)
		{
			_RootParticleSystems[i].particleEmitter.ClearParticles();
			_RootParticleSystems[i].particleEmitter.emit = false;
		}
	}

	for (int iIndex = 0; iIndex < _Animations.Count; ++iIndex)
	{
		foreach (AnimationState state in _Animations[iIndex])
		{
			state.time = 0.0f;
		}
	}
}

public void SetPlaySpeed(float speed)
{
	for (int i = 0; i < _ParticleSystems.Count; i++)
	{
		_ParticleSystems[i].playbackSpeed = speed;
	}

	for (int i = 0; i < _Animations.Count; i++)
	{
		foreach (AnimationState state in _Animations[i])
		{
			state.speed = speed;
		}
	}
}

protected void Update()
{
	bool bTriggerOn = true;

	if (_RootParticleSystems != null)
	{
		for (int i = 0; i < _RootParticleSystems.Count; i++)
		{
			// Any live root blocks removal; _IsAliveChildCheck decides whether child systems
			// count.
			if (_RootParticleSystems[i].IsAlive(_IsAliveChildCheck))
			{
				bTriggerOn = false;
			}
		}
	}

	// Removal waits 0.5 seconds once both checks pass.
	if (bTriggerOn == true && IsTriggerOn == true)
	{
		RealDestroy(0.5f);
	}
}

public void SetLooping(bool isLoop = false)
{
	GameObject rootObject = null;

	if (_RootObject == null)
	{
		rootObject = this.gameObject;
	}
	else
	{
		rootObject = _RootObject;
	}

	ParticleSystem[] particleSystems = rootObject.GetComponentsInChildren<ParticleSystem>(true);
	for (int i = 0; i < particleSystems.Length; i++)
	{
		particleSystems[i].loop = isLoop;
	}
}

public bool IsTriggerOn
{
	get
	{
		// True with no events, or when every event has triggered.
		if (_ParticleEvents != null)
		{
			for (int i = 0; i < _ParticleEvents.Count; i++)
			{
				if (_ParticleEvents[i]._IsTriggerOn == false)
				{
					return false;
				}
			}
		}

		return true;
	}
}

public bool IsAlive
{
	get
	{
		for (int i = 0; i < _RootParticleSystems.Count; i++)
		{
			if (_RootParticleSystems[i].IsAlive(_IsAliveChildCheck))
			{
				return true;
			}
		}

		return false;
	}
}


/// <summary>
/// Hides Component.transform and returns the root object's transform, or null without one; this
/// class uses base.transform for its own.
/// </summary>
public Transform transform
{
	get
	{
		if (_RootObject == null)
		{
			return null;
		}
		else
		{
			return _RootObject.transform;
		}
	}
}

public void RealDestroy(float time = 0f)
{
	// A positive delay removes after waiting; zero or less reparents under the manager and removes
	// now.
	if (time > 0.0f)
	{
		StopCoroutine(DelayDestroy(time));
		StartCoroutine(DelayDestroy(time));
	}
	else
	{
		StopCoroutine(DelayDestroy(time));
		if (_RootObject != null)
		{
			_RootObject.transform.parent = SingletonGameObjectBase<ParticleManager>.Instance.transform;
		}
		else
		{
			base.transform.parent = SingletonGameObjectBase<ParticleManager>.Instance.transform;
		}
		Del();
	}
}

public void SetParent(Transform parent = null)
{
	if (parent == null)
	{
		parent = SingletonGameObjectBase<ParticleManager>.Instance.gameObject.transform;
	}

	if (_RootObject != null)
	{
		_RootObject.transform.parent = parent;
	}
	else
	{
		this.GetComponent<Transform>().parent = parent;
	}
}

protected IEnumerator DelayDestroy(float time)
{
	yield return new WaitForSeconds(time);
	Del();
}

protected void Del()
{
	// Unregisters by uid before the manager deletes the game object.
	SingletonGameObjectBase<ParticleManager>.Instance.RemoveParticle(this.GetHashCode());
	SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(this.gameObject, 0f);
}
}
