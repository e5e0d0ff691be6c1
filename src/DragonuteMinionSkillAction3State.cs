/*
 * Skill-3 state for the minion. It plays animation number 3 and spawns the atk03_blade particle on
 * the owner's transform when the animation asks for it. On Leave it stops the nav agent and
 * deletes that particle, but it leaves super armor unchanged.
 */
using System;
using UnityEngine;

public class DragonuteMinionSkillAction3State : MonsterSkillStateBase
{
	protected SimpleParticle _blade;

	public DragonuteMinionSkillAction3State(MonsterRootBase owner) : base(owner)
	{
	}

	public override string GetSkillAnimationName()
	{
		return this._owner.GetSkillAnimationName(3);
	}

	public override void Enter()
	{
		base.Enter();
	}

	public override void Leave()
	{
		base.Leave();
		this._owner._NavAgentController.Stop(false);
		// Clearing _blade after deleting the particle keeps a later Leave from deleting the same
		// particle twice.
		if (this._blade != null)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(this._blade.GetHashCode(), 0f);
			this._blade = null;
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool handled = false;
		switch (evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
		{
			AnimationEvent animationEvent = evt as AnimationEvent;
			switch (animationEvent._AniEventType)
			{
			case AnimationEventType.SpawnParticle:
				switch (animationEvent._KeyName)
				{
				case "atk03_blade":
					// The key is lowercased before the lookup. With a DragonuteMinion owner it
					// resolves to 1115, or to 1112 for a boss-marked owner.
					this._blade = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(this._owner.GetEffectPathKey(animationEvent._KeyName.ToLower()), "AssetBundleCacheAutoDelete", this._owner.transform, null);
					break;
				}
				break;
			}
			break;
		}
		}
		// handled is never set, so the base handler also receives the spawn event.
		return handled || base.OnMessage(senderObj, evt);
	}
}
