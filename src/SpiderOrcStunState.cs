/*
 * Stun state whose only change is the stun effect: it is created on the owner's transform, raised
 * by the owner's height plus 0.6 and scaled to twice its size.
 */
using UnityEngine;

public class SpiderOrcStunState : MonsterStunState
{
	public SpiderOrcStunState(MonsterRootBase owner) : base(owner)
	{
	}
	
	protected override void SetAbnormalEffect()
	{
		_abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.StunEffect), "AssetBundleCacheAutoDelete", _owner.transform, null);
		// The offset is added to the world position, so a height of 0.0075 places the effect
		// 0.6075 above where it spawned.
		_abnormalEffect.transform.position += new Vector3(0f, _owner._Height + 0.6f, 0f);
		_abnormalEffect.transform.localScale = new Vector3(2f, 2f, 2f);
	}
}
