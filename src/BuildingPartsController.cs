/*
 * Builds a building's mesh from an asset bundle. It reads the building's prefab key from the data
 * table, then registers and asynchronously loads that bundle. The load callback equips the mesh
 * under the building's transform, reports completion and unloads the bundle.
 */
using UnityEngine;

public class BuildingPartsController : ObjectPartsControllerBase
{
	protected BuildingBase _building;

	public BuildingPartsController(BuildingBase building, System.Action CreatePartsAfterEvent, System.Action DestroyPartsPrecedEvent)
	:base(CreatePartsAfterEvent, DestroyPartsPrecedEvent)
	{
		_building = building;
	}

	protected override void CreateMeshObject ()
	{		
		int partsCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_building._ObjectCode, "prefab_key");

		// A prefab key of 0 means there is no mesh, so nothing is loaded and completion is never
		// reported.
		if ( partsCode == 0 )
			return;

		SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDynamicStageZoneAsset( partsCode );
		SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadDynamicStageZoneAssets(() =>
			{
				// The load is asynchronous, so the controller or the building may have been
				// destroyed by the time it finishes; the bundle is still unloaded so it is not
				// left registered.
				if ( this == null || _building == null )
				{
					SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload( partsCode, false );
					return;
				}

				_MeshObject = EquipItem(_building.transform, partsCode, "AssetBundleNoCache");
				
				if ( _MeshObject != null)
					_MeshObject.transform.Translate( 0.0f, 0.0f, 0.0f );

				CompleteCreateMesh( true );

				SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload( partsCode, false );
			});
	}
}
