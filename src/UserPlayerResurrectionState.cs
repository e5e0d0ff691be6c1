/*
 * Revives the player: plays the revive clip once, resets the owner, keeps it invincible for the
 * clip's length and shows the revive effect on it. When the clip ends it grants the game's
 * standard invincibility time before returning to idle, and Leave deletes the effect.
 */
using UnityEngine;

/// <summary>
/// Gets up again: plays the revive animation with the revive effect, restores the player, and
/// leaves it briefly invincible.
/// </summary>
public class UserPlayerResurrectionState : UserPlayerStateBase
{
	protected SimpleEffect _reviveEffect = null;

	public UserPlayerResurrectionState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		base.Enter();
		// Play returns the clip length, which is used as the first invincibility time.
		float clipLen = _owner._AnimationController.Play(Constants.ActorCommonAniName.revive_001.FastToString(), WrapMode.Once, true);
		_owner.Reset();
		_owner.SetInvincible(clipLen);
		_reviveEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.Revive), "AssetBundleCacheAutoDelete", _owner.transform);
	}

	public override void Update()
	{
		base.Update();
		if (_owner._AnimationController._IsPlaying == false)
		{
			_owner.SetInvincible(SingletonBase<GameDefines>.Instance.invicibleTime);
			ChangeIdleState();
		}
	}

	public override void Leave()
	{
		base.Leave();
		if (_reviveEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_reviveEffect.GetHashCode());
			_reviveEffect = null;
		}
	}
}
