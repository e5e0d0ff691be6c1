/*
 * Skill-2 state for the minion. It plays animation number 2 and, when that animation raises the
 * atk02_blade spawn event, attaches the particle to the owner's transform. On Leave it stops the
 * nav agent, turns super armor off and deletes that particle.
 */
using System;
using UnityEngine;

public class DragonuteMinionSkillAction2State : MonsterSkillStateBase
{
	protected SimpleParticle _blade;

	public DragonuteMinionSkillAction2State(MonsterRootBase owner) : base(owner)
	{
	}

	public override string GetSkillAnimationName()
	{
		return this._owner.GetSkillAnimationName(2);
	}

	public override void Enter()
	{
		base.Enter();
	}

	public override void Update()
	{
		base.Update();
	}

	public override void Leave()
	{
		base.Leave();
		this._owner._NavAgentController.Stop(false);
		this._owner.SetSuperArmor(false);
		// The particle is deleted through its hash code and the field is cleared, so a later Leave
		// finds null and does nothing.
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
				case "atk02_blade":
					// With a DragonuteMinion owner, this lookup resolves to 1114, or to 1111 for a
					// boss-marked owner.
					this._blade = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(this._owner.GetEffectPathKey(animationEvent._KeyName.ToLower()), "AssetBundleCacheAutoDelete", this._owner.transform, null);
					break;
				}
				break;
			}
			break;
		}
		}
		// handled stays false here, so the base handler still runs after the particle is spawned.
		return handled || base.OnMessage(senderObj, evt);
	}
}
