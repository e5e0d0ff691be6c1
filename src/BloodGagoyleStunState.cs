/*
 * Gives BloodGagoyle a stun state. Its stun effect is lifted by the monster's height plus 0.011
 * and drawn at 1.5 times normal size.
 */
using UnityEngine;
using Global;
using Constants;

public class BloodGagoyleStunState : MonsterStunState
{
	public BloodGagoyleStunState(MonsterRootBase owner) : base(owner)
	{
	}

	protected override void SetAbnormalEffect()
	{
		_abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.StunEffect), "AssetBundleCacheAutoDelete", _owner.transform);
		// The offset is added to the spawned position, so a taller monster gets a higher effect.
		_abnormalEffect.transform.position += new Vector3(0f, _owner._Height + 0.011f, 0f);
		_abnormalEffect.transform.localScale = Vector3.one * 1.5f;
	}
}
