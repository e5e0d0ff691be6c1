/*
 * Runs the shaman's skill 2 cast: it clears the target, halts movement, plays the skill 2 clip and
 * spawns head, weapon and ground effects. On the animation's Attack event it sends this skill's
 * buffs out through the object manager, and Leave removes whichever effects are still alive.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlackOrcShamanSkillAction2State : MonsterSkillStateBase
{
	/// <summary>
	/// Created in StartSkillAnimation and deleted in Leave; null means none is active.
	/// </summary>
	protected SimpleEffect _castingEffect;
	protected SimpleParticle _particle_weapon;
	protected SimpleParticle _particle_bottom;
	protected Transform _weaponTrans;

	public BlackOrcShamanSkillAction2State(MonsterRootBase owner) : base(owner)
	{
	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(2);
	}

	public override void Enter()
	{
		base.Enter();
	}

	/// <summary>
	/// Does not call the base StartSkillAnimation; it stops movement and plays the clip itself.
	/// </summary>
	public override void StartSkillAnimation()
	{
		if (_weaponTrans == null)
		{
			// Looked up by name once and cached for later casts.
			_weaponTrans = GameUtil.FindTransformByName(_owner.transform, "Dummy_weapon");
		}

		_owner.ChangeTarget(null);

		_owner._MoveController.Stop();

		_owner._AnimationController.Play(GetSkillAnimationName(), WrapMode.Once, false);

		_castingEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("2_casting_head"), "AssetBundleCacheAutoDelete", _owner.transform);

		_particle_weapon = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey("2_casting_weapon"), "AssetBundleCacheAutoDelete", _weaponTrans);
		_particle_bottom = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey("2_bottom"), "AssetBundleCacheAutoDelete", _owner.transform);
	}

	public override void Leave()
	{
		base.Leave();

		_owner._NavAgentController.Stop(false);

		if (_castingEffect != null)
		{
			// Deleted by its hash code key, then cleared so a second Leave deletes nothing again.
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_castingEffect.GetHashCode());
			_castingEffect = null;
		}

		if (_particle_weapon != null)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_particle_weapon.GetHashCode());
			_particle_weapon = null;
		}

		if (_particle_bottom != null)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_particle_bottom.GetHashCode());
			_particle_bottom = null;
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool eventProcResult = false;

		switch (evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
			{
				AnimationEvent aniEvent = evt as AnimationEvent;
				switch (aniEvent._AniEventType)
				{
					case AnimationEventType.Attack:
					{
						// Works on the list returned by CloneBuffList instead of _BuffEvents, so
						// the stored skill buffs are not the list handed out.
						List<BuffEvent> buffEventList = GameUtil.CloneBuffList(_BuffEvents);
						_owner.SetSendBuffEvents(buffEventList);

						SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEventList);
						eventProcResult = true;
					}
					break;
				}
			}
			break;
		}

		// Only the Attack event is consumed here; all others go to the base skill state.
		if (eventProcResult == true)
		{
			return true;
		}

		return base.OnMessage(senderObj, evt);
	}
}
