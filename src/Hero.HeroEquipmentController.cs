/*
 * Refreshes a spawned hero's part meshes. An unspawned hero does nothing. For an inactive hero, it
 * only flags the parts controller to load asset bundles. For an active hero, it has the controller
 * set its mesh objects, skipping a missing controller.
 */
using Constants;
using GameEvent;
using UnityEngine;

public class HeroEquipmentController : ActorEquipmentControllerBase
{
    protected Player _actor;

    private HeroEquipmentController()
    {
    }

    public HeroEquipmentController(Player actor)
    {
        _actor = actor;
    }

    protected override void SetMeshObject()
    {
        if (!_actor._IsSpawned)
        {
            return;
        }

        if (!_actor._IsActive)
        {
            if (null != _actor._PartsController)
                _actor._PartsController.SetLoadAsssetbundle(true);
            return;
        }

        if (null != this._actor._PartsController)
            _actor._PartsController.SetMeshObject();
    }
}
