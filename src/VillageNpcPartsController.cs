/*
 * Loads a village NPC's mesh asynchronously. It reads the NPC's prefab key from the data table and
 * queues that asset for the dynamic stage zone. When loading finishes, it equips the mesh under
 * the NPC's transform, reports completion and unloads the bundle.
 */
using UnityEngine;

public class VillageNpcPartsController : ObjectPartsControllerBase
{
	//////////////////////////////////////////////////////////////////////////

	protected Actor _npc;

	public VillageNpcPartsController(VillageNpcBase npc, System.Action CreatePartsAfterEvent, System.Action DestroyPartsPrecedEvent) 
		: base(CreatePartsAfterEvent, DestroyPartsPrecedEvent)
	{
		_npc = npc;
	}

	//////////////////////////////////////////////////////////////////
	
	protected override void CreateMeshObject()
	{
		// The table value is cast to int and used as the asset key for both loading and unloading.
		int navi_code = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_npc._ObjectCode, "prefab_key");
		// A zero key stops here, so nothing is queued and CompleteCreateMesh is not called.
		if (0 == navi_code)
			return;
		
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDynamicStageZoneAsset(navi_code);
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadDynamicStageZoneAssets(()=>
		{
			// If the NPC is gone when the callback runs, equipping and completion are skipped, but
			// the unload below still runs.
			if (null != this && null != _npc)
			{
				_MeshObject = ObjectPartsControllerBase.EquipItem(_npc.transform, navi_code, "AssetBundleNoCache");
				CompleteCreateMesh();
			}
			
			// 리소스를 강제로 해제한다.
			SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload(navi_code, false);
		});
	}
}
