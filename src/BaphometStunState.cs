/*
 * Shows the stun marker for this boss: a shared stun effect attached to the owner, lifted by the
 * boss's height plus 0.6 and drawn at twice its scale.
 */
using UnityEngine;

public class BaphometStunState : MonsterStunState
{
    public BaphometStunState(MonsterRootBase owner)
        : base(owner)
    {

    }

    protected override void SetAbnormalEffect()
    {
        _abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.StunEffect), "AssetBundleCacheAutoDelete", _owner.transform);
        _abnormalEffect.transform.position += new Vector3(0, _owner._Height + 0.6f, 0);
        _abnormalEffect.transform.localScale = new Vector3(2, 2, 2);
    }
}
