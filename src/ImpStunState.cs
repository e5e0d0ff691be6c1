/*
 * Imp stun state that uses the common stun effect, parented to the owner and lifted above its
 * head.
 */
using UnityEngine;

public class ImpStunState : MonsterStunState
{
	public ImpStunState(MonsterRootBase owner) : base(owner)
	{
	}
	
	protected override void		SetAbnormalEffect()
	{
		_abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.StunEffect),
		                                                                               "AssetBundleCacheAutoDelete", _owner.transform);
		// Offset is added to the spawned position, so it stays relative to where the effect was
		// created.
		_abnormalEffect.transform.position += new Vector3(0f, _owner._Height + 0.005f, 0f);
	}
}
