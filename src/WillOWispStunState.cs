/*
 * Places the WillOWisp's stun effect above its head: the offset is the owner's height plus 0.0025
 * times its scale, so a scale of 200 adds 0.5.
 */
using UnityEngine;

public class WillOWispStunState : MonsterStunState
{
    public WillOWispStunState(MonsterRootBase owner)
        : base(owner)
    {

    }
    protected override void SetAbnormalEffect()
    {
        float height = 0;
        height = 0.0025f * _owner._Scale;
        _abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.StunEffect), Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform, null);
        _abnormalEffect.transform.position += new Vector3(0, _owner._Height + height, 0);

    }
}
