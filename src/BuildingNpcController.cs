/*
 * Owns a building's single NPC. Create makes a new GameObject parented to the owning building at a
 * local offset, and that object's world pose becomes the NPC's spawn pose. CreateNpc and
 * SpawnNpcRoot both create the actor through the object manager only when the NPC code is positive
 * and no actor exists yet; CreateNpc also registers it as spawnable. DestroyNpc clears the actor
 * so a later call can recreate it.
 */
using UnityEngine;

public class BuildingNpcController : MonoBehaviour
{
    #region Members.

    private BuildingBase _owner;
    private int _npcCode;
    /// <summary>
    /// Public so that BuildingBase can query this actor's interaction controller for quest talk.
    /// </summary>
    public VillageNpcBase _NpcActor;

    /// <summary>
    /// Kept for reference; spawning reads this object's world transform rather than these values.
    /// </summary>
    protected Vector3 _spawnLocalPos;
    protected Quaternion _spawnLocalRotation;

    #endregion

    #region Interface

    public static BuildingNpcController Create(BuildingBase owner, int npcCode, Vector3 spawnLocalPos, Quaternion spawnLocalRotation)
    {
        BuildingNpcController buildingNpcController = null;

        GameObject buildingNpcControllerGameObject = new GameObject("BuildingNpcController");
        buildingNpcController = buildingNpcControllerGameObject.AddComponent<BuildingNpcController>();

        buildingNpcController.Init(owner, npcCode, spawnLocalPos, spawnLocalRotation);

        return buildingNpcController;
    }

    public void Init(BuildingBase owner, int npcCode, Vector3 spawnLocalPos, Quaternion spawnLocalRotation)
    {
        this._owner = owner;
        this._npcCode = npcCode;
        this._spawnLocalPos = spawnLocalPos;
        this._spawnLocalRotation = spawnLocalRotation;

        // The parent is set first so the following local position and rotation are relative to the
        // owner. Setting them before parenting would give world values, which Unity keeps when the
        // object is reparented.
        this.transform.parent = owner.transform;
        this.transform.localPosition = spawnLocalPos;
        this.transform.localRotation = spawnLocalRotation;
    }

    public void CreateNpc()
    {
        // A code of zero or less means the building has no NPC.
        if (this._npcCode <= 0)
        {
            return;
        }

        if (this._NpcActor != null)
        {
            return;
        }

        // Uses this controller's world pose, that is the owner's pose plus the spawn offset. The
        // leading 0 is passed to the object manager as given.
        this._NpcActor = SingletonGameObjectBase<ObjectManager>.Instance.CreateObject(0, this._npcCode, this.transform.position, this.transform.rotation) as VillageNpcBase;
        SingletonGameObjectBase<ObjectManager>.Instance.AddSpawnAbleNpc(this._NpcActor);
        
        this._NpcActor.SetOwnedBuilding(this._owner);
    }

    public void SpawnNpcRoot()
    {
        if (this._npcCode <= 0)
        {
            return;
        }

        if (this._NpcActor != null)
        {
            return;
        }
        
        this._NpcActor = SingletonGameObjectBase<ObjectManager>.Instance.CreateObject(0, this._npcCode, this.transform.position, this.transform.rotation) as VillageNpcBase;
        this._NpcActor.SetOwnedBuilding(this._owner);
    }

    public void DestroyNpc()
    {
        if (this._NpcActor == null)
        {
            return;
        }

        // An actor without a body is left in place and stays referenced, so CreateNpc will not
        // replace it.
        if (this._NpcActor._IsHaveBody == false)
        {
            return;
        }

        SingletonGameObjectBase<ObjectManager>.Instance.DestroyObject(this._NpcActor._UniqueCode);
        this._NpcActor = null;
    }

    public void SetVisibleNpcActor(bool isActive)
    {
        if (this._NpcActor == null)
        {
            return;
        }

        this._NpcActor.SetVisible(isActive);
    }

    #endregion
}
