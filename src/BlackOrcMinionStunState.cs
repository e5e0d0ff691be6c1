/*
 * Keeps the shared monster stun logic but builds its own enlarged stun effect above the minion's
 * head.
 */
using Constants;
using UnityEngine;

public class BlackOrcMinionStunState : MonsterStunState
{
	public BlackOrcMinionStunState(MonsterRootBase owner) : base(owner)
	{
	}

	protected override void SetAbnormalEffect()
	{
		// Parented to the owner, then lifted by height plus 0.011; with _Height 0.025 the effect
		// sits 0.036 higher.
		_abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(CommonActorEffectPath.EffectPath(CommonActorEffectPrefab.StunEffect), "AssetBundleCacheAutoDelete", _owner.transform, null);
		_abnormalEffect.transform.position += new Vector3(0f, _owner._Height + 0.011f, 0f);
		_abnormalEffect.transform.localScale = Vector3.one * 1.5f;
	}
}
