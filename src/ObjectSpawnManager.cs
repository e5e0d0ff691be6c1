/*
 * Spawns the scene's configured buildings and gives players and NPCs their spawn setup.
 * SetSpawnObjectList clears the type-keyed object dictionary. Then, for each serialized
 * SpawnableBuilding, it asks the object manager to create an object from the building code,
 * position and rotation, stores that object in the entry, initializes its NPC controller root and
 * spawns it. SpawnableObjectBase holds a path key, transform and bounds, and its TrySpawn calls
 * Spawn only when those bounds touch the given planes. SpawnableBuilding takes its path key from
 * the data table and spawns its object's children.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;

/// <summary>
/// With ExecuteInEditMode, Unity also runs this component's callbacks in the editor outside Play
/// mode.
/// </summary>
[ExecuteInEditMode]
public class ObjectSpawnManager : MonoBehaviour
{
    [System.Serializable]
    private enum enumObjetType
    {
        VillageBuilding,
        VillageLand,
        OtherPlayer,
        Npc,
    }

    [SerializeField]
    public SpawnableBuilding[]					_buildingList;
    public bool ApplyObjectBuilding;

    [SerializeField]
    private Dictionary<enumObjetType, List<SpawnableObjectBase>> _objectList = new Dictionary<enumObjetType, List<SpawnableObjectBase>>();

    //----------------------------------------------------------------------------------------------
    public void SetSpawnObjectList()
    {
        _objectList.Clear();

        for (int i = 0; i < _buildingList.Length; i++)
        {
            // SpawnableBuilding.Spawn reads this _object, so each entry must be filled here before
            // it is spawned.
            _buildingList[i]._object =
            SingletonGameObjectBase<ObjectManager>.Instance.CreateObject(
                0,
                _buildingList[i]._buildingCode,
                _buildingList[i]._position,
                _buildingList[i]._rotation);

            _buildingList[i]._object.InitNpcControllerRoot();
            _buildingList[i]._object.Spawn();
        }
    }

    //----------------------------------------------------------------------------------------------
    public void AddPuppet(Puppet puppet)
    {
        // A null puppet is ignored; any other puppet is only switched to the Player render type,
        // with no spawn call, unlike AddNpc.
        if (puppet == null)
            return;

        puppet.SetRenderType(DummyPlayer.RenderType.Player);
    }

    //----------------------------------------------------------------------------------------------
    public void AddNpc(VillageNpcBase npc)
    {
        if (npc == null)
            return;

        npc.Spawn();
    }
}

[System.Serializable]
public class SpawnableObjectBase
{
    [SerializeField]
    public int _pathKey;

    [SerializeField]
    public Vector3 _position;

    [SerializeField]
    public Quaternion _rotation;

    [SerializeField]
    public Bounds _bounds;

    public virtual void SetObjectData(int pathKey, Vector3 position, Quaternion rotation, Bounds bounds)
    {
        _pathKey = pathKey;
        _position = position;
        _rotation = rotation;
        _bounds = bounds;
    }

    public virtual void Spawn() { }

    /// <summary>
    /// GeometryUtility.TestPlanesAABB is true when the bounds lie inside or cross the volume the
    /// planes enclose, as with camera planes from GeometryUtility.CalculateFrustumPlanes. Only then
    /// is Spawn called, and the return value reports whether it was.
    /// </summary>
    public virtual bool TrySpawn(Plane[] planes)
    {
        if (GeometryUtility.TestPlanesAABB(planes, _bounds))
        {
            Spawn();
            return true;
        }

        return false;
    }
}

[System.Serializable]
public class SpawnableBuilding : SpawnableObjectBase
{
    [SerializeField]
    public int _buildingCode;

    [SerializeField]
    public ObjectBase _object;

    /// <summary>
    /// Runs the base Spawn, which is empty, then spawns the child objects of the created object;
    /// _object must already be set.
    /// </summary>
    public override void Spawn()
    {
        base.Spawn();
        _object.SpawnChildObject();
    }

    public override void SetObjectData(int code, Vector3 position, Quaternion rotation, Bounds bounds)
    {
        _buildingCode = code;
        // The code argument is stored as the building code. The path key is looked up from the
        // data table's prefab_key column for that code rather than taken from an argument.
        _pathKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_buildingCode, "prefab_key");

        _position = position;
        _rotation = rotation;
        _bounds = bounds;
    }

    public override bool TrySpawn(Plane[] planes)
    {
        return base.TrySpawn(planes);
    }
}
