/*
 * Skill-1 state for the minion. It plays animation number 1 and spawns the atk01_blade1 particle
 * on the owner's transform when the animation asks for it. On Leave it stops the nav agent and
 * deletes that particle.
 */
using System;
using UnityEngine;

public class DragonuteMinionSkillActionState : MonsterSkillStateBase
{
	protected SimpleParticle _blade;

	public DragonuteMinionSkillActionState(MonsterRootBase owner) : base(owner)
	{
	}

	public override string GetSkillAnimationName()
	{
		return this._owner.GetSkillAnimationName(1);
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
				case "atk01_blade1":
					// With a DragonuteMinion owner, this lookup resolves to 1113, or to 1110 for a
					// boss-marked owner.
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
