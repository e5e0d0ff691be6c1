/*
 * Base for objects built from a mesh. Subclasses override CreateMeshObject and call
 * CompleteCreateMesh once the model exists, while SetMeshObject drives the destroy-then-create
 * cycle. Completion applies the stored visibility, runs the after-parts callback, then adjusts
 * materials by quality, color and toon cube map. Destruction runs the preceding callback before
 * DetachParts. Static EquipItem helpers load a resource or item prefab and reparent it under a
 * bone found by name, and a buff particle can be loaded and placed on the mesh.
 */
using System;
using UnityEngine;

public class ObjectPartsControllerBase
{
	#region Fields

	/// <summary>
	/// True between CompleteCreateMesh and the next SetMeshObject or DestroyMeshObject;
	/// _IsCreatingMesh covers the span from SetMeshObject until completion.
	/// </summary>
	public bool _IsCompleteCreateMesh;

	protected Action _DestroyPartsPrecedEvent;
	protected Action _SetPartsAfterEvent;
	protected bool _isShowBuffEcffect;
	protected bool _isLoadAssetbundle;
	protected string _layerName = string.Empty;

	public bool _IsCreatingMesh = false;

	protected ObjectPartsControllerBase(Action CreatePartsAfterEvent, Action DestroyPartsPrecedEvent)
	{
		_IsVisible = true;
		_SetPartsAfterEvent = CreatePartsAfterEvent;
		_DestroyPartsPrecedEvent = DestroyPartsPrecedEvent;
	}

	public GameObject _MeshObject { get; protected set; }

	/// <summary>
	/// Kept even while no mesh exists, so CompleteCreateMesh can apply a false value to the new
	/// mesh.
	/// </summary>
	public bool _IsVisible { get; protected set; }
	#endregion

	#region Mesh Management
	// 조립된 파츠들에서 기존에 조립된 파츠들 떼어내고 새로운 파츠 붙이기.
	public void SetMeshObject()
	{
		_IsCompleteCreateMesh = false;
		_IsCreatingMesh = true;
		DestroyMeshObject();
		CreateMeshObject();
		// The asset bundle flag is cleared only after CreateMeshObject returns, so a subclass
		// reads the value that was set before this call.
		SetLoadAsssetbundle(false);
	}

	public void SetLoadAsssetbundle(bool isLoadAssetbundle)
	{
		_isLoadAssetbundle = isLoadAssetbundle;
	}

	public void SetLayerName(string layerName)
	{
		_layerName = layerName;
	}

	public void SetLayer(int layer)
	{
		if(_MeshObject != null)
		{
			SetLayer(_MeshObject.transform, layer);
		}
	}
	public void SetLayer(Transform target, int layer)
	{
		if (target != null)
		{
			GameUtil.SetTransformChildrenLayer(target, layer);
		}
	}

	protected virtual void CreateMeshObject()
	{
	}

	protected void CompleteCreateMesh(bool bResetColor = true)
	{
		// If the mesh is still null, nothing is marked complete and the callback does not run.
		if (_MeshObject == null) return;

		_IsCompleteCreateMesh = true;
		_IsCreatingMesh = false;

		if (_IsVisible == false) {
			_MeshObject.SetActive(_IsVisible);
		}

		// The callback runs before the material passes, so with bResetColor true any color it sets
		// on a _Color material is overwritten with black.
		if (_SetPartsAfterEvent != null) _SetPartsAfterEvent();
		
		switch (SingletonBase<GameInfo>.Instance._QualityType) {
			case QualityType.High :
				{
					Shader toonShader = Shader.Find("BRARANO/Unlit/Texture");
					// Renderer.material gives each renderer its own material instance, so these
					// edits leave shared assets unchanged. Inactive children are included.
					Renderer[] renderers = _MeshObject.GetComponentsInChildren<Renderer>(true);
					for (int i = 0; i < renderers.Length; i++) {
						if (renderers[i].material != null && renderers[i].material.HasProperty("_ToonShade") == true) {
							renderers[i].material.shader = toonShader;
						}
					}
				}
				break;
			default :
				break;
		}

		if (bResetColor == true) {
			Renderer[] renderers = _MeshObject.GetComponentsInChildren<Renderer>(true);
			for (int i = 0; i < renderers.Length; i++) {
				if (renderers [i].material != null
					&& renderers [i].material.HasProperty ("_Color") == true
					&& renderers[i].GetComponent<ParticleSystem>() == null) {
					renderers [i].material.color = new Color (0, 0, 0);
				}
			}
		}

		if (SingletonGameObjectBase<ResourceManager>.Instance._ToonCubeMap != null) {
			Renderer[] renderers = _MeshObject.GetComponentsInChildren<Renderer>(true);
			for (int i = 0; i < renderers.Length; i++) {
				if (renderers[i].material != null
					&& renderers[i].material.HasProperty("_ToonShade") == true) {
					renderers[i].material.SetTexture("_ToonShade", SingletonGameObjectBase<ResourceManager>.Instance._ToonCubeMap);
				}
			}
		}
	}

	public virtual void DestroyMeshObject()
	{
		if (_MeshObject == null) return;

		// The callback runs while _MeshObject is still set, so it can still reach the old parts.
		if (_DestroyPartsPrecedEvent != null) _DestroyPartsPrecedEvent();

		DetachParts();

		_IsCompleteCreateMesh = false;
		_MeshObject = null;
	}

	/// <summary>
	/// By default the whole mesh is destroyed through ResourceManager with no delay; overriding
	/// this changes how parts are removed.
	/// </summary>
	protected virtual void DetachParts()
	{
		SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_MeshObject, 0f);
	}

	/// <summary>
	/// The overloads chain from the mesh root to a bone found by name, then to loading by resource
	/// key, then to reparenting with AttachTransform.
	/// </summary>
	public GameObject EquipItem(string parentName, int resourcePathKey, string tag = null)
	{
		if (_MeshObject == null) {
			Debug.LogError("_MeshObject is null");
			return null;
		}

		return EquipItem(_MeshObject.transform, parentName, resourcePathKey, tag);
	}

	public static GameObject EquipItem(Transform root, string parentName, int resourcePathKey, string tag = null)
	{
		return EquipItem(GameUtil.FindTransformByName(root, parentName), resourcePathKey, tag);
	}

	public static GameObject EquipItem(Transform root, string parentName, Transform newTrans)
	{
		Transform parent = GameUtil.FindTransformByName(root, parentName);

		return AttachTransform(parent, newTrans);
	}

	public static GameObject EquipItem(Transform parent, int resourcePathKey, string tag = null)
	{
		if(resourcePathKey == 0)
		{
			return null;	
		}
		
		GameObject newObj = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(resourcePathKey, tag, true) as GameObject;

		if (newObj == null) { return null; }

		// Strips Unity's clone suffix: "Sword(Clone)" has it at index 5 and becomes "Sword". A
		// name that starts with the suffix is left as it is.
		int index = newObj.name.IndexOf("(Clone)");
		if (index > 0) { newObj.name = newObj.name.Substring(0, index); }

		return AttachTransform(parent, newObj.transform);
	}

	public GameObject EquipItemCode(string parentName, int itemCode, string tag = null)
	{
		if (_MeshObject == null) {
			Debug.LogError("_MeshObject is null");
			return null;
		}
		return EquipItemCode(_MeshObject.transform, parentName, itemCode, tag);
	}

	public static GameObject EquipItemCode(Transform root, string parentName, int itemCode, string tag = null)
	{
		return EquipItemCode(GameUtil.FindTransformByName(root, parentName), itemCode, tag);
	}

	public static GameObject EquipItemCode(Transform parent, int itemCode, string tag = null)
	{
		// Zero or negative codes return null. Otherwise the data table's prefab_key value for that
		// code becomes the resource key.
		if (itemCode <= 0) return null;
		return EquipItem(parent, (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(itemCode, "prefab_key"), tag);
	}

	public static GameObject AttachTransform(Transform parentBone, Transform newBone)
	{
		if(parentBone == null) { return null; }
		if(newBone == null) { return null; }
		
		// World position and rotation are read before reparenting and written back as local
		// values, so the object's old world placement becomes its offset from the bone. A prefab
		// loaded at (0, 1, 0) ends one unit along the bone's local Y axis.
		Vector3 pos = newBone.transform.position;
		Vector3 scale = newBone.localScale;
		Quaternion quat = newBone.rotation;

		newBone.parent = parentBone;
		newBone.localPosition = pos;
		newBone.localScale = scale;
		newBone.localRotation = quat;
		
		return newBone.gameObject;
	}
	#endregion Mesh Management

	#region Visibility
	public void SetVisible(bool isVisible)
	{
		if (_IsVisible == isVisible) { return; }

		_IsVisible = isVisible;

		if (_MeshObject == null) { return; }
		_MeshObject.SetActive(isVisible);
	}
	#endregion Visibility

	public virtual void HandleUpdate()
	{
	}

	#region Buff Effect
	public const string _HeadPartsName = "Bip001 Head";
	public const string _RightHandName = "Bip001 R Hand";
	public const string _RitghtWeaponPartsName = "weapon_r";
	public const string _LeftWeaponPartsName = "weapon_l";
	public const string _WingPartsName = "wing_Dummy001";

	public const string _AssassinRightWeaponPartsName = " Forearm_dummy_r";
	public const string _AssassinLeftWeaponPartsName = " Forearm_dummy_l";
	public const string _AssassinSubWeaponPartsName = "Bip001 Pelvis";

	public void TryShowBuffEffect()
	{
		// The flag blocks another request until the load callback clears it.
		if (_isShowBuffEcffect == true) { return; }

		_isShowBuffEcffect = true;
		ShowBuffEffect();
	}

	protected void ShowBuffEffect()
	{
		if (_MeshObject == null) { return; }

		SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddPlayerAsset(550109);
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPlayerAssets(
			()=>{
				_isShowBuffEcffect = false;
				if (_MeshObject == null) { return; }
				// The effect is placed at the Bip001 transform under the mesh, shifted 0.005 down,
				// and parented under the ParticleManager rather than the mesh.
				Transform t = GameUtil.FindTransformByName(_MeshObject.transform, "Bip001");
				if (t == null) { return; }
				SimpleParticle particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(550109, "AssetBundleCacheAutoDelete", t.transform.position + new Vector3(0f, -0.005f, 0f), Quaternion.identity, null, null);
				particle.transform.parent = SingletonGameObjectBase<ParticleManager>.Instance.gameObject.transform;
				TraceObject tr = particle._RootObject.GetComponent<TraceObject>();
				if (tr == null)
					tr = particle._RootObject.AddComponent<TraceObject>();
				if (tr != null) {
					// TraceObject is given the bone and the particle's current offset from it.
					tr.SetOffset(t, particle.transform.position - t.position, null);
				}
			});
	}
	#endregion //Buff Effect
}
