/*
 * Two parts controllers that load a stage object's prefab, named by its prefab_key column, from an
 * asset bundle and attach it under the object's transform. The stage version registers it as a
 * dynamic stage-zone asset with the auto-delete cache tag and calls CompleteCreateMesh(). The
 * arena version registers it as an arena asset with no tag and calls CompleteCreateMesh(false).
 */
using Shape;
using UnityEngine;
using System;
using Vectrosity;
using ClientCommon;

using OBTARIX;

public class StageObjectPartsController : ObjectPartsControllerBase
{
    protected StageObjectBase _objRoot;
    
    public StageObjectPartsController(StageObjectBase objRoot, Action CreatePartsAfterEvent, Action DestroyPartsPrecedEvent)
        : base(CreatePartsAfterEvent, DestroyPartsPrecedEvent)
    {
        _objRoot = objRoot;        
    }

    protected override void CreateMeshObject()
    {
        int pathKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_objRoot._ObjectCode, "prefab_key");

        SingletonGameObjectBase<Assets>.Instance.AddDynamicStageZoneAsset(pathKey);
        // Loading is asynchronous. If the owning object is gone when the bundle arrives, nothing
        // is attached and creation is not completed.
        SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(pathKey, () =>
            {
                if (this != null && _objRoot != null)
                {
                    _MeshObject = EquipItem(_objRoot.transform, pathKey, "AssetBundleCacheAutoDelete");
                    CompleteCreateMesh();
                }
            }
        );
    }
}
public class ArenaStageObjectPartsController : ObjectPartsControllerBase
{
    protected StageObjectBase _objRoot;

    public ArenaStageObjectPartsController(StageObjectBase objRoot, Action CreatePartsAfterEvent, Action DestroyPartsPrecedEvent)
        : base(CreatePartsAfterEvent, DestroyPartsPrecedEvent)
    {
        _objRoot = objRoot;
    }

    protected override void CreateMeshObject()
    {
        int pathKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_objRoot._ObjectCode, "prefab_key");

        SingletonGameObjectBase<Assets>.Instance.AddArenaAsset(pathKey);
        SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(pathKey, () =>
            {
                if (this != null && _objRoot != null)
                {
                    // No cache tag is passed here, unlike the stage version.
                    _MeshObject = EquipItem(_objRoot.transform, pathKey, null);
                    CompleteCreateMesh(false);
                }
            }
        );
    }
}
