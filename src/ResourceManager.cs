/*
 * Loads objects by integer path key, either from asset bundles or from Resources. For two special
 * tags it first reuses a pooled instance from Assets before it instantiates anything.
 * DestroyObject lets Assets keep an object before it is destroyed. Objects given to
 * AddDelayDestroyObject are destroyed in Update once no animation component remains under them,
 * and UnloadUnusedAssets never starts a second unload while one is running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using OBTARIX;
using Debug = UnityEngine.Debug;

public class ResourceManager : SingletonGameObjectBase<ResourceManager>
{
	public Cubemap _ToonCubeMap;
	AsyncOperation _unloadUnusedAsset;
	
	
	protected List<GameObject> _delayDestroyObjects = new List<GameObject>();

	protected override void _Awake()
	{
		_ToonCubeMap = (Cubemap)Resources.Load("Characters/Toon Shading/Sources/Textures/toony lighting");
	}
	
	/// <summary>
	/// Copies local and then world position and rotation, local scale, shader and, where present,
	/// colour, then recurses over children by index and stops at the shorter child list; the
	/// hierarchies must line up child for child.
	/// </summary>
	public void CopyToTransform(Transform fromTrans, Transform toTrans)
	{
		toTrans.localPosition = fromTrans.localPosition;
		toTrans.localRotation = fromTrans.localRotation;
		toTrans.localScale = fromTrans.localScale;
		
		toTrans.position = fromTrans.position;
		toTrans.rotation = fromTrans.rotation;
		
		if (toTrans.renderer != null && toTrans.renderer.material != null)
		{
			toTrans.renderer.material.shader = fromTrans.renderer.material.shader;
			
			if (toTrans.renderer.material.HasProperty("_Color"))
				toTrans.renderer.material.color = fromTrans.renderer.material.color;
		}
		
		for (int i = 0; i < toTrans.childCount; i++)
		{
			if (i >= fromTrans.childCount)
				break;
			
			Transform fromTransChild = fromTrans.GetChild(i);
			Transform toTransChild = toTrans.GetChild(i);
			
			if (toTransChild == null || fromTransChild == null)
				break;
			
			CopyToTransform(fromTransChild, toTransChild);
		}
	}
	
	public UnityEngine.Object LoadResource(int resourcePathKey, string tag = null, bool instantiate = true)
	{
		if (ResourcePathManager.Instance.IsAssetBundle(resourcePathKey))
		{
			AssetBundleData assetBundleData = AssetBundleManager.Instance.GetAssetBundle(resourcePathKey);

			if (assetBundleData != null)
			{
				UnityEngine.Object obj = null;

				if (tag != null)
				{
					// Only these two tags draw on the pool: the first cached GameObjectInfo is
					// taken and reset from the bundle's template transform, activated and detached
					// from its parent.
					if (tag == "AssetBundleCacheAutoDelete" || tag == "AssetBundleCacheNoDelete")
					{
						ArrayList gameObjects = Assets.Instance._cacheGameObjects[resourcePathKey];

						if (gameObjects != null)
						{
							obj = ((Assets.GameObjectInfo)gameObjects[0])._GameObject;
						
							// Copy Transform
							GameObject gameObject = obj as GameObject;
							if (gameObject != null)
							{
								CopyToTransform(assetBundleData._trans, gameObject.transform);
								
								gameObject.SetActive(true);
								gameObject.transform.parent = null;
							}
						
							// remove resourcePathKey from hashtable
							gameObjects.RemoveAt(0);
							// The key is deleted once its list is empty, so the next request for
							// the key instantiates again.
							if (gameObjects.Count == 0)
							{
								Assets.Instance._cacheGameObjects.DeleteAll(resourcePathKey);
							}
						}
					}
				}

				if (obj == null)
				{
					if (instantiate)
					{
						obj = UnityEngine.Object.Instantiate(assetBundleData._ob);
						
						GameObject gameObject = obj as GameObject;
						
						if (gameObject != null)
						{
							if (tag != null)
								gameObject.tag = tag;
							// Instances from bundles are named after their numeric key, e.g.
							// "4000", not after the asset.
							gameObject.name = resourcePathKey.ToString();
							
							if (gameObject.CompareTag("AssetBundleCacheNoDelete"))
							{
								// Objects tagged AssetBundleCacheNoDelete survive scene loads.
								DontDestroyOnLoad(gameObject);
							}
						}
					}
					else
					{
						// Without instantiate, the bundle's template object itself is returned, so
						// changes to it affect later copies.
						obj = assetBundleData._ob;
					}
				}

				return obj;
			}

			return null;
		}
		else
		{
			UnityEngine.Object resource = Resources.Load(ResourcePathManager.Instance.Transition(resourcePathKey));

			if (resource != null)
			{
				if (instantiate)
				{
					GameObject gameObject = UnityEngine.Object.Instantiate(resource) as GameObject;
					// Unity adds "(Clone)" to instantiated names; resetting the name drops it.
					gameObject.name = resource.name;
					return gameObject;
				}
				else
				{
					return resource;
				}
			}
			else
			{
				return null;
			}
		}
	}

	public ScriptableObject[] LoadScriptableObject(int resourcePathKey, string tag = null, bool instantiate = false)
	{
		return null;
	}
	
	public void LoadLevel(string sceneName)
	{
		Application.LoadLevel(sceneName);
	}
	
	public AsyncOperation LoadLevelAsync(string sceneName)
	{
		return Application.LoadLevelAsync(sceneName);
	}
	
	public void DestroyObject(UnityEngine.Object obj, float time = 0f)
	{
		if (obj == null)
			return;
		
		// When CachingGameObject returns true, the object is left to Assets and is not destroyed
		// here.
		if (Assets.Instance.CachingGameObject(obj as GameObject, time))
			return;
		
		if (time > 0)
			UnityEngine.Object.Destroy(obj, time);
		else
			UnityEngine.Object.Destroy(obj);
	}
	
	public T InstantiateResource<T>(int resourcePathKey) where T : MonoBehaviour
	{
		GameObject gameObject = LoadResource(resourcePathKey) as GameObject;
		
		if (gameObject != null)
		{
			return gameObject.GetComponent<T>();
		}
		
		return null;
	}

	public void ClearTag(Transform root)
	{
		root.tag = "Untagged";
		
		for (int i = 0; i < root.childCount; i++)
		{
			Transform child = root.GetChild(i);
			ClearTag(child);
		}
	}
	
	public void UnloadUnusedAssets()
	{
		// A new unload starts only when none has been started or the last one has finished.
		if (_unloadUnusedAsset != null)
		{
			if (_unloadUnusedAsset.isDone)
			{
				_unloadUnusedAsset = Resources.UnloadUnusedAssets();
			}
		}
		else
		{
			_unloadUnusedAsset = Resources.UnloadUnusedAssets();
		}
	}
	
	public void AddDelayDestroyObject(GameObject obj)
	{
		if (obj == null)
			return;
		_delayDestroyObjects.Add(obj);
		// Parenting to the manager keeps the object alive across scene changes along with the
		// manager's own object.
		obj.transform.parent = transform;
	}
	
	protected void Update()
	{
		// Walks backwards so that RemoveAt does not skip the next element.
		for (int i = _delayDestroyObjects.Count - 1; i >= 0; --i)
		{
			// Unity's null check also catches objects already destroyed elsewhere; these are
			// dropped from the list.
			if (_delayDestroyObjects[i] == null)
			{
				_delayDestroyObjects.RemoveAt(i);
				continue;
			}
			
			AnimationControllerBase[] animationControllers = _delayDestroyObjects[i].GetComponentsInChildren<AnimationControllerBase>(true);
			AnimationMoving[] movings = _delayDestroyObjects[i].GetComponentsInChildren<AnimationMoving>(true);
			
			// An object is destroyed only once no AnimationControllerBase or AnimationMoving
			// remains anywhere under it, inactive children included.
			if (animationControllers.Length == 0 && movings.Length == 0)
			{
				DestroyObject(_delayDestroyObjects[i]);
				_delayDestroyObjects.RemoveAt(i);
			}
		}
	}
}
