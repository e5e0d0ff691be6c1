/*
 * Plays a WillOWisp death. Entry spawns the "die" effect and starts a 0.75-second countdown; when
 * it runs out, the state stops the animation, deletes the effect, marks the monster dead, disables
 * navigation and calls DelComponents. From then on, each Update checks the mesh for
 * AnimationControllerBase and AnimationMoving. Once both are gone, it removes the monster from the
 * dead list and tears down its shadow, shake supporter, mesh and game object.
 */
using UnityEngine;

public class WillOWispDieState : MonsterDieState
{
    protected float _t;
    public WillOWispDieState(MonsterRootBase owner)
        : base(owner)
    {

    }

    public override void Enter()
    {
        base.Enter();
        _t = 0.75f;
        _dieEff = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("die"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform, null);
    }

    /// <summary>
    /// Update does not call the base state, so this countdown and teardown make up the whole death
    /// sequence.
    /// </summary>
    public override void Update()
    {
        if (_t > 0)
        {
            _t -= Time.deltaTime;
            if (_t <= 0)
            {
                _owner._AnimationController.Stop();

                if (_dieEff != null)
                {
                    SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_dieEff.GetHashCode(), 0);
                    _dieEff = null;
                }
                _isDied = true;
                _owner._NavAgentController.enabled = false;
                _owner.DelComponents();

            }
        }

        if (_isDied &&
            _owner._PartsController._MeshObject.GetComponent<AnimationControllerBase>() == null && _owner._PartsController._MeshObject.GetComponent<AnimationMoving>() == null)
        {
            SingletonGameObjectBase<ObjectManager>.Instance.RemoveDieObject(_owner._UniqueCode);
            SingletonBase<ShadowManager>.Instance.RemoveShadow(_owner.gameObject);
            ShakeSupporter shakeSupporter = _owner.GetComponentInChildren<ShakeSupporter>();
            if (shakeSupporter != null)
            {
                SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(shakeSupporter);
            }
            _owner._PartsController.DestroyMeshObject();
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject);
        }
    }

}
