/*
 * Shows and closes the gate. Enter tints the cloud tiles, makes the mesh visible, closes the
 * obstacle and plays the start clip. It also spawns a closing particle and clears the hero's gate
 * navigator target. Update loops the keep clip once the start clip ends and swaps the closing
 * particle for an idle one when it dies. Leave deletes whichever particles remain.
 */
using UnityEngine;

public class ZoneBlockGateCloseState : ZoneBlockGateBaseState
{
    private SimpleParticle _closingParticle;
    private SimpleParticle _idleParticle;

    public ZoneBlockGateCloseState(StageObjectBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        // Passing true includes inactive renderers, so tiles that are hidden at this point are
        // tinted too.
        var rnds = _zoneBlockGate._PartsController._MeshObject.GetComponentsInChildren<Renderer>(true);
        for (int i = 0, max = rnds.Length; i < max; ++i)
        {
            switch (rnds[i].name)
            {
                case "cloud_tile1":
                    // Reading material gives this renderer its own material instance. The tint is
                    // mid grey with alpha 34/255, about 0.13; the second tile uses 28/255, about
                    // 0.11.
                    rnds[i].material.SetColor("_Color", new Color(128f / 255f, 128f / 255f, 128f / 255f, 34f / 255f));
                    break;

                case "cloud_tile2":
                    rnds[i].material.SetColor("_Color", new Color(128f / 255f, 128f / 255f, 128f / 255f, 28f / 255f));
                    break;
            }
        }

        _zoneBlockGate._PartsController.SetVisible(true);
        _zoneBlockGate._GateObstacle.Close();
        _zoneBlockGate._AnimationController.Play(Constants.StageObjectCommonAniName.start_001.ToString(), WrapMode.Once);

        // 문을 닫으려는 생각을 한 순간
        _closingParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(567403, "AssetBundleCacheAutoDelete", _zoneBlockGate.transform);
        if (CharacterManager.Instance._Hero._ZoneGateNavigator != null)
        {
            CharacterManager.Instance._Hero._ZoneGateNavigator.ClearTarget();
        }
    }

    public override void Update()
    {
        // After the one-shot start clip finishes, the keep clip is started in Loop mode.
        if (_zoneBlockGate._AnimationController._IsPlaying == false)
        {
            _zoneBlockGate._AnimationController.Play(Constants.StageObjectCommonAniName.keep_001.ToString(), WrapMode.Loop);
        }

        // Setting _closingParticle to null afterwards means the idle particle is created only once
        // per closing particle.
        if (_closingParticle != null && _closingParticle.IsAlive == false)
        {
            _idleParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(567402, "AssetBundleCacheAutoDelete", _zoneBlockGate.transform);
            _closingParticle = null;
        }
    }

    public override void Leave()
    {
        // Both particles are deleted through the manager by hash code, in case Leave runs before
        // or after the hand-off in Update.
        if (_idleParticle != null)
		{
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_idleParticle.GetHashCode());
        }

        if (_closingParticle != null)
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_closingParticle.GetHashCode());
        }
    }
}
