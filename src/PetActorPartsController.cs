/*
 * Builds a pet's mesh object from its object code under the pet's transform and sizes it by the
 * data table's "scale_dungeon" value. For the hero's own pet, it also registers the mesh in the
 * hero's sub-object slot, then signals that creation is complete.
 */
using UnityEngine;

public class PetActorPartsController : ObjectPartsControllerBase
{
    protected PetBase _pet;

    public PetActorPartsController(PetBase pet, System.Action CreatePartsAfterEvent = null, System.Action DestroyPartsPrecedEvent = null)
        : base(CreatePartsAfterEvent, DestroyPartsPrecedEvent)
    {
        _pet = pet;
    }

    protected override void CreateMeshObject()
    {
        _MeshObject = EquipItemCode(_pet.transform, _pet._ObjectCode, Constants.AssetCacheType.AssetBundleCacheNoDelete);
        if (_MeshObject != null)
        {
            _MeshObject.transform.localScale = Vector3.one * (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_pet._ObjectCode, "scale_dungeon");
        }
        // The SubObject slot is overwritten with _MeshObject even when that is null.
        if (SingletonGameObjectBase<PetManager>.Instance._HeroPet != null && SingletonGameObjectBase<PetManager>.Instance._HeroPet == _pet)
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroGameObjects[(int)Constants.HeroPartsModelType.SubObject] = _MeshObject;
        }

        CompleteCreateMesh();
    }


}
