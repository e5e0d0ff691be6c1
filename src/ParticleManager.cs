/*
 * Spawns particle prefabs under a fresh root object, tracks them by the hash code of their
 * SimpleParticle, and destroys them right away or after a delay. CreateParticle loads the prefab
 * through ResourceManager, wraps it in a root placed at the origin under the given parent or the
 * manager, turns off shadows, places the root and starts playback. AddParticle and the delete
 * methods share the _particles table, whose entries are pruned lazily once their objects have been
 * destroyed. Release destroys every registered particle.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// パーティクルを管理するマネージャー
/// </summary>
public class ParticleManager : SingletonGameObjectBase<ParticleManager>
{
	// パーティクル管理用
	protected Dictionary<int, GameObject> _particles = new Dictionary<int, GameObject>();
	
	/// <summary>
	/// Static counter shared by every instance; it names each root "particle_N" and is passed to
	/// SimpleParticle.Init, then raised by one.
	/// </summary>
	private static int _Uid = 0;

	/// <summary>
	/// 座標を指定しないパーティクルを生成
	/// </summary>
	/// <param name="prefabTag"></param>
	/// <returns></returns>
	public SimpleParticle CreateParticle(int pathKey, string prefabTag, Transform parent, System.Action eventAction = null)
	{
		return CreateParticle(pathKey, prefabTag, null, null, parent, eventAction);
	}
	
	
	/// <summary>
	/// パーティクルの生成
	/// </summary>
	/// <param name="prefabTag"> 生成するパーティクルのタグ</param>
	/// <param name="spawnPos"></param>
	/// <returns></returns>
	public SimpleParticle CreateParticle(int pathKey, string prefabTag = null, Vector3? spawnPos = null, Quaternion? rotation = null, Transform parent = null, System.Action eventAction = null)
	{
		
		GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(pathKey, prefabTag) as GameObject;

		if(prefab == null)
		{
			// When loading fails, an empty object is used so the rest of the setup still runs.
			prefab = new GameObject();
		}

		//ローカルポジションがずれないように、新規にインスタンス化
        GameObject root = new GameObject("particle_" + _Uid);
        root.transform.position = new Vector3(0, 0, 0);
        root.transform.rotation = Quaternion.identity;
        root.transform.localScale = Vector3.one;

		// Local values are saved because assigning a parent keeps the world pose and changes the
		// local values; restoring them keeps the prefab's own offset relative to the root.
		Vector3 prefabPos = prefab.transform.localPosition;
		Quaternion prefabRot = prefab.transform.localRotation;
		Vector3 prefabScale = prefab.transform.localScale;

		prefab.transform.parent = root.transform;
		prefab.transform.localPosition = prefabPos;
		prefab.transform.localRotation = prefabRot;
		prefab.transform.localScale = prefabScale;

		if (parent != null)
        {
            root.transform.parent = parent;
        }
        else
        {
            root.transform.parent = this.transform;
        }

		// The root is zeroed relative to its parent, then spawnPos and rotation, if given,
		// override it in world space.
		root.transform.localPosition = new Vector3(0,0,0);
		root.transform.localRotation = Quaternion.identity;
		
		// 影表示の削除
		ParticleSystem[] systemList = root.GetComponentsInChildren<ParticleSystem>(true);
		for (int i = 0; i < systemList.Length; ++i)
		{
			ParticleSystemRenderer ren = systemList[i].renderer as ParticleSystemRenderer;
			if (ren != null)
			{
				ren.castShadows = false;
				ren.receiveShadows = false;
			}
		}

		if (spawnPos != null) { root.transform.position = (Vector3)spawnPos; }
		if (rotation != null) { root.transform.rotation = (Quaternion)rotation; }

		// An existing SimpleParticle anywhere under the root is used; otherwise one is added to
		// the prefab object.
		SimpleParticle particle = root.GetComponentInChildren<SimpleParticle>();
		if (particle == null)
		{			
            particle = prefab.AddComponent<SimpleParticle>();
		}

        particle.Init(_Uid, root, particle.gameObject, prefab, pathKey, eventAction);
		++_Uid;

		// パーティクルの再生命令
		particle.Play();

		return particle;
	}
	
	/// <summary>
	/// マネージャーにパーティクルを登録する
	/// </summary>
	/// <param name="particle"></param>
	public void AddParticle(SimpleParticle particle)
	{
		// Keys are SimpleParticle hash codes, and an entry that is already live is ignored.
		if (IsExistParticle(particle.GetHashCode()))
		{
			return;
		}
		_particles.Add(particle.GetHashCode(), particle._RootObject);
	}
	
	/// <summary>
	/// パーティクルの存在確認
	/// </summary>
	/// <param name="particle"></param>
	/// <returns></returns>
	public bool IsExistParticle(int particleHashCode)
	{
		if (!_particles.ContainsKey(particleHashCode))
		{
			return false;
		}
		// A destroyed object compares equal to null in Unity, so stale entries are dropped here
		// and reported as missing.
		if (_particles[particleHashCode] == null)
		{
			_particles.Remove(particleHashCode);
			return false;
		}
		return true;
	}
	
	
	/// <summary>
	/// パーティクルのマネージャーからの削除
	/// </summary>
	/// <param name="particle"></param>
	public void RemoveParticle(int particleHashCode)
	{
		if (!IsExistParticle(particleHashCode)) { return; }
		_particles.Remove(particleHashCode);
	}
	
	
	
	/// <summary>
	/// パーティクルの削除
	/// </summary>
	/// <param name="particle"></param>
	public void DeleteParticle(int particleHashCode, float time = 0f)
	{
		if (IsExistParticle(particleHashCode))
		{
			DeleteParticle(_particles[particleHashCode], time);
		}
		// The key is always removed, whether or not a live object was found.
		_particles.Remove(particleHashCode);
	}
	
	
	/// <summary>
	/// パーティクルの削除
	/// </summary>
	/// <param name="particle"></param>
	public void DeleteParticle(GameObject obj, float time = 0f)
	{
		if (obj == null) { return; }
		
		bool destroyObj = false;
		SimpleParticle simpleParticle = null;

        //子供のシンプルパーティクルを探して、完全にアタッチされているオブジェクトをゲット
        simpleParticle = obj.GetComponentInChildren<SimpleParticle>();
        if (simpleParticle != null && simpleParticle._RootObject != null)
        {
            // When a SimpleParticle is found, the whole root it recorded is destroyed rather than
            // just the object passed in.
            obj = simpleParticle._RootObject;
        }

		if (time > 0f)
		{
			// With a delay, a SimpleParticle handles its own destruction; an object without one is
			// destroyed by ResourceManager after the delay.
			if (simpleParticle != null)
			{
				simpleParticle.RealDestroy(time);
			}
			else
			{
				destroyObj = true;
			}
		}
		else
		{
			if (simpleParticle != null)
			{
				// With no delay, the mesh object is destroyed first, then the object itself.
				SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(simpleParticle._MeshObject);
			}
			destroyObj = true;
		}
		if (destroyObj)
		{
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(obj, time);
		}
	}
	
	/// <summary>
	/// すべてのパーティクルの削除
	/// </summary>
	protected void DeleteParticleAll()
	{
		GameObject[] objArray = GenericHelper.DicToArray(_particles.Values);
		// Walks a copied array, so destroying objects never changes the collection being looped
		// over.
		for( int i = objArray.Length - 1; i >= 0;  i--)
		{
			if (objArray[i] != null)
			{
				//ライトマップ対応が入っていての削除処理の変更
				SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(objArray[i].gameObject);
			}
		}
		_particles.Clear();
	}

	/// <summary>
	/// パーティクルのサイズを書き換える
	/// </summary>
	/// <param name="tf"></param>
	/// <param name="size"></param>
	/// <param name="child"></param>
	public void ChangeParticleSize(Transform tf, float size, bool child = true)
	{
		ParticleSystem particle = tf.GetComponent<ParticleSystem>();
		if(particle != null)
		{
			// Sets the start size of this node and, when child is true, of every descendant, depth
			// first.
			particle.startSize = size;
		}
		
		if(!child)
		{
			return;
		}

		int loop = tf.childCount;
	
		for (int i = 0; i < loop; ++i)
		{
			Transform child_tf = tf.GetChild(i);
			ChangeParticleSize(child_tf, size, child);
		}
	}
	
	public override void Release()
	{
		DeleteParticleAll();
		base.Release();
	}
}
