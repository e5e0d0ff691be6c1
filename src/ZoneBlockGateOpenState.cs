/*
 * Opens the gate obstacle on entry, plays the end clip once and spawns the opening particle at the
 * gate.
 */
using UnityEngine;

public class ZoneBlockGateOpenState : ZoneBlockGateBaseState
{
    public ZoneBlockGateOpenState(StageObjectBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        _zoneBlockGate._GateObstacle.Open();
        _zoneBlockGate._AnimationController.Play(Constants.StageObjectCommonAniName.end_001.ToString(), WrapMode.Once);

        SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(567401, "AssetBundleCacheAutoDelete", _zoneBlockGate.transform);
    }
    public override void Update()
    {
        // Hides the mesh once the clip ends; this check runs every frame, so SetVisible(false)
        // repeats for as long as the state lasts.
        if (_zoneBlockGate._AnimationController._IsPlaying == false) 
        {
            _zoneBlockGate._PartsController.SetVisible(false);
        } 
    }
}
