/*
 * Replaces the base stun effect with the common stun effect, lifted 0.003 above the monster's
 * height and scaled to 1.3 on every axis.
 */
using UnityEngine;

/// <summary>
/// 마그마 엘리멘탈 스턴 State
/// </summary>
public class MagmaElementalStunState : MonsterStunState
{
	public MagmaElementalStunState(MonsterRootBase owner) : base (owner)
	{
		
	}

	protected override void SetAbnormalEffect ()
	{
		_abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.StunEffect),
		                                                                               "AssetBundleCacheAutoDelete", _owner.transform);
		// With a height of 0.02, the effect sits 0.023 above its spawn point on the monster.
		_abnormalEffect.transform.position += new Vector3(0f, _owner._Height + 0.003f, 0f);	
		_abnormalEffect.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
	}
}
