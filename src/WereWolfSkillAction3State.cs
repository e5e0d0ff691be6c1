/*
 * Runs the werewolf skill numbered 3. StartSkillAnimation spawns one effect on the owner and Leave
 * deletes it. A "look" animation event is consumed here, and every other event goes to the base
 * handler.
 */
using UnityEngine;

public class WereWolfSkillAction3State : MonsterSkillStateBase
{
	protected SimpleEffect _effect = null;

	public WereWolfSkillAction3State (MonsterRootBase owner) : base(owner)
	{

	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(3);
	}

	public override void Enter ()
	{
		base.Enter();
	}


	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();

		_effect = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("3"), "AssetBundleCacheAutoDelete", _owner.transform);
	}

	public override void Leave()
	{
		base.Leave();

		if(_effect != null)
		{
			// Deleted by hash code and nulled, so a second Leave skips it.
			EffectManager.Instance.DeleteEffect(_effect.GetHashCode(), 0);
			_effect = null;
		}
	}

	public override bool OnMessage (object senderObj, BaseEvent evt)
	{
		bool ret = false;

		switch (evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
			{
				AnimationEvent _evt = evt as AnimationEvent;
				switch(_evt._AniEventType)
				{
				case AnimationEventType.Other:
					{
						// Key names are compared in lower case, so "Look" also matches. The event
						// is only marked as handled, and no turn happens here.
						switch(_evt._KeyName.ToLower())
						{
						case "look":
							ret = true;
							break;
						}
					}
					break;
				default:
					break;
				}
			}
			break;
		default:
			break;
		}

		if(ret)
		{
			return true;
		}
		return base.OnMessage (senderObj, evt);
	}
}
