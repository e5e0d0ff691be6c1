/*
 * Moves the village camera to frame the object the player is interacting with. Enter reads
 * VillageManager's interaction object to find the target transform and two local offsets, and
 * turns them into a world camera position and look-at point. It then starts a glide and sets the
 * direction flag. LateUpdate advances the glide while aiming at the look-at point and clears the
 * flag when it finishes. StatueInterectionMode reuses this with statues as targets.
 */
using UnityEngine;
using Constants;

#region M DIRECTION
public class ObjectInterectionMainCameraMode : NoneCameraModeBase
{
    protected SmoothVector3 _posSmooth;
    /// <summary>
    /// World point the camera faces during the glide.
    /// </summary>
    protected Vector3 _lookAt;

    public ObjectInterectionMainCameraMode(CameraControllerBase owner)
        : base(owner)
    {
        return;
    }

    public override void Enter()
    {
        if (SingletonGameObjectBase<VillageManager>.Instance._InterectionObject == null)
            return;

        Transform trans = null;
        Vector3 lookPosition = Vector3.zero;
        Vector3 lookAtPosition = Vector3.zero;

        Constants.CodeTableCategory category = (Constants.CodeTableCategory)GameUtil.GetCategory(SingletonGameObjectBase<VillageManager>.Instance._InterectionObject._ObjectCode);
        // Only NPC and Building categories set trans; any other category leaves it null and no
        // move is started.
        switch (category)
        {
            case Constants.CodeTableCategory.NPC:
                {
                    VillageNpcBase npc = SingletonGameObjectBase<VillageManager>.Instance._InterectionObject as VillageNpcBase;
                    // A villager NPC with an owned building frames the building using its camera
                    // offsets. An NPC without one keeps zero offsets, so the camera glides to the
                    // NPC's pivot and faces it.
                    if (npc != null)
                    {
                        // villager 이면 building 을 대상으로 잡는다.
                        if (npc._OwnedBuilding != null)
                        {
                            trans = npc._OwnedBuilding.transform;
                            lookPosition = npc._OwnedBuilding._CameraLookPosition;
                            lookAtPosition = npc._OwnedBuilding._CameraLookAtPosition;
                        }
                        else
                        {
                            trans = npc.transform;
                        }
                    }
                }
                break;
            case Constants.CodeTableCategory.Building:
                {
                    BuildingBase building = SingletonGameObjectBase<VillageManager>.Instance._InterectionObject as BuildingBase;
                    if (building != null)
                    {
                        trans = building.transform;
                        lookPosition = building._CameraLookPosition;
                        lookAtPosition = building._CameraLookAtPosition;
                    }
                }
                break;
        }

        // A failed cast to VillageNpcBase or BuildingBase also leaves trans null here.
        if (trans == null)
            return;

        // The offset is in the object's local axes: x along right, y along up, z along forward.
        // Example: lookPosition (0, 0.02, -0.05) puts the camera 0.05 behind the object's pivot
        // and 0.02 above it, in the object's frame.
        Vector3 toPosition = (trans.position
                            + trans.forward * lookPosition.z
                            + trans.up * lookPosition.y
                            + trans.right * lookPosition.x);

        _posSmooth = new SmoothVector3(_owner.transform.localPosition, toPosition);
        _lookAt = (trans.position
                            + trans.forward * lookAtPosition.z
                            + trans.up * lookAtPosition.y
                            + trans.right * lookAtPosition.x);

        // The flag is set only when a target was found, so LateUpdate stays idle otherwise.
        _owner._IsDirection = true;
    }

    public override void LateUpdate()
    {
        if (_owner._IsDirection == false)
            return;

        if (_posSmooth.IsAllFinish() == false)
        {
            // Steps three times deltaTime per frame, with 0.002 passed as the second argument.
            _posSmooth.Update(Time.deltaTime * 3f, 0.002f);
            _owner.transform.localPosition = _posSmooth.currentValue;
            _owner.transform.LookAt(_lookAt);
        }
        else
        {
            _owner._IsDirection = false;
        }
    }

    public override void Leave()
    {
        base.Leave();
        _posSmooth = null;
    }
}
#endregion

public class StatueInterectionMode : ObjectInterectionMainCameraMode
{
    public StatueInterectionMode(CameraControllerBase owner)
        : base(owner)
    {
        return;
    }

    /// <summary>
    /// Frames the object the same way as the base Enter, but the interaction object must be a
    /// StatuePlayer. For anything else it logs an error and falls back to the base Enter, which
    /// handles NPCs and buildings.
    /// </summary>
    public override void Enter()
    {
        if (SingletonGameObjectBase<VillageManager>.Instance._InterectionObject == null)
            return;

        Transform trans = null;
        Vector3 lookPosition = Vector3.zero;
        Vector3 lookAtPosition = Vector3.zero;

        StatuePlayer building = SingletonGameObjectBase<VillageManager>.Instance._InterectionObject as StatuePlayer;
        if (building == null)
        {
            Debug.LogError("statue is null");
            base.Enter();
            return;
        }

        trans = building.transform;
        lookPosition = building._CameraLookPosition;
        lookAtPosition = building._CameraLookAtPosition;

        Vector3 toPosition = (trans.position
                            + trans.forward * lookPosition.z
                            + trans.up * lookPosition.y
                            + trans.right * lookPosition.x);

        _posSmooth = new SmoothVector3(_owner.transform.localPosition, toPosition);
        _lookAt = (trans.position
                            + trans.forward * lookAtPosition.z
                            + trans.up * lookAtPosition.y
                            + trans.right * lookAtPosition.x);

        _owner._IsDirection = true;
    }
}
