/*
 * Gives the stone golem its own stun effect, enlarged and raised by its height.
 */
using UnityEngine;
using Constants;

public class StonegolemStunState : MonsterStunState
{
    public StonegolemStunState(MonsterRootBase owner)
        : base(owner)
    {

    }

    protected override void SetAbnormalEffect()
    {
        _abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(CommonActorEffectPath.EffectPath(CommonActorEffectPrefab.StunEffect), Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform);
        // Raised by the owner's height plus 0.003 and scaled to 1.3 on every axis.
        _abnormalEffect.transform.position += new Vector3(0.0f, (_owner._Height + 0.003f), 0.0f);
        _abnormalEffect.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
    }
}
