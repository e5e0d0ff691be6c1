/*
 * A stun built on MonsterAbnormalState. It marks Stun, shows a stun effect at the owner's height
 * plus 0.006, and loops the best available clip.
 */
using UnityEngine;

public class MonsterStunState : MonsterAbnormalState
{
	public MonsterStunState(MonsterRootBase owner) : base(owner)
	{
	}

	protected override string GetClipName()
	{
		// The fallback order is stun_001, then damage_001, then a random directional damage clip.
		if (_owner._AnimationController.IsHaveClip(Constants.ActorCommonAniName.stun_001.FastToString()))
		{
			return Constants.ActorCommonAniName.stun_001.FastToString();
		}
		else if (_owner._AnimationController.IsHaveClip(Constants.ActorCommonAniName.damage_001.FastToString()))
		{
			return Constants.ActorCommonAniName.damage_001.FastToString();
		}

		// The integer Range excludes its maximum, so this yields 0 or 1 with equal chance.
		int randomValue = Random.Range(0, 2);
		if (randomValue == 0)
		{
			return Constants.ActorCommonAniName.damage_left_001.FastToString();
		}
		else
		{
			return Constants.ActorCommonAniName.damage_right_001.FastToString();
		}
	}

	protected override void SetMarked(bool mark)
	{
		_owner.SetCurAbnormal(Constants.AbnormalType.Stun, mark);
	}

	protected override void SetAbnormalEffect()
	{
		_abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.
			CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.StunEffect),
			"AssetBundleCacheAutoDelete", _owner._PartsController._MeshObject.transform, null);
		_abnormalEffect.transform.position += new Vector3(0f, _owner._Height + 0.006f, 0f);
	}
}
