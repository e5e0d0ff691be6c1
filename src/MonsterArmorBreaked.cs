/*
 * Plays a monster's armor-break reaction. On entry it stops the current animation, plays a UI
 * sound, plays the damage clip if one exists, spawns an effect chosen by the monster's size and
 * applies a buff that lasts the armor's breaking time. Update waits until the animation controller
 * stops playing, then hands control to ActorNextActionThink.
 */
using UnityEngine;

public class MonsterArmorBreaked : BaseMonsterState
{
	public MonsterArmorBreaked(MonsterRootBase owner)
		: base(owner)
	{
	}

	public override void Enter()
	{
		_owner._AnimationController.Stop();
		UIContainerRoot.PlayUISound(UIConstants.UISound.effect_armorbreak);
		string aniName = EnumHelper.FastToString(Constants.ActorCommonAniName.resdamage_001);
		// A zero play time is treated as no clip, so nothing new starts after the Stop above.
		if (_owner._AnimationController.GetClipPlayTime(aniName) != 0f)
		{
			_owner._AnimationController.Play(aniName, WrapMode.Once, false);
		}
		int pathKey;
		// Small and Medium each get their own effect key; any other size uses the last key.
		switch (_owner._SizeType)
		{
		case Constants.ActorSizeType.Small:
			pathKey = 964100;
			break;
		case Constants.ActorSizeType.Medium:
			pathKey = 964101;
			break;
		default:
			pathKey = 964102;
			break;
		}
		Vector3 position = _owner.transform.position;
		// Places the effect just below the monster's pivot and parents it to the monster's
		// transform so it moves with it.
		position.y -= 0.03f;
		SimpleEffect simpleEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(pathKey, "AssetBundleCacheAutoDelete", position, _owner.transform.rotation, _owner.transform);
		// Schedules removal of the effect after 1.7 seconds, identified by its hash code.
		SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(simpleEffect.GetHashCode(), 1.7f);
		BuffEventInfo buffEventInfo = new BuffEventInfo(0);
		buffEventInfo._Owner = _owner;
		buffEventInfo._BuffCode = 330130001;
		buffEventInfo._BuffTotalTime = _owner.armor.BreakingTime;
		buffEventInfo._BuffValue = 1f;
		BuffEvent buffEvent = new BuffEvent(buffEventInfo);
		_owner.TakeBuff(buffEvent);
	}

	public override void Update()
	{
		if (!_owner._AnimationController._IsPlaying)
		{
			_owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
		}
	}
}
