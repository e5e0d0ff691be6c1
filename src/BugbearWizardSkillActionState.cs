/*
 * Runs the bugbear wizard's first skill, a ground cast at a fixed point. The target's position is
 * captured once, a magic circle and a pillar are placed there, and the Attack event hands a cloned
 * buff list to ObjectManager at that point. A casting particle on the weapon bone lasts until the
 * animation ends. Leave removes what the events created, but keeps the pillar when the cast
 * finished.
 */
using System.Collections.Generic;
using UnityEngine;

public class BugbearWizardSkillActionState : MonsterSkillStateBase
{
	/// <summary>
	/// The cast point is reset to the origin on every Enter and set from the target in
	/// TargetDelayAfterAction, so it stays at the origin if that method never runs.
	/// </summary>
	protected Vector3 _spawnPosition = new Vector3(0f, 0f, 0f);

	protected Transform _weaponRoot;

	protected SimpleParticle _castingParticle;
	protected SimpleParticle _magicCircleParticle;
	protected SimpleEffect _pillarEffect;
	/// <summary>
	/// Set at EndAni; Leave reads it to decide whether the pillar is deleted.
	/// </summary>
	protected bool _IsEndCasting = false;

	public BugbearWizardSkillActionState(MonsterRootBase owner) : base(owner) { }
	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(1);
	}

	public override void Enter()
	{
		base.Enter();

		if (_weaponRoot == null)
			_weaponRoot = GameUtil.FindTransformByName(_owner.transform, "weapon_r");

		if (_owner._TargetObject == null)
		{
			_owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
		}

		// Resetting on each Enter keeps the previous cast's point and end flag out of this one.
		_spawnPosition = new Vector3(0f, 0f, 0f);
		_IsEndCasting = false;
	}

	public override void TargetDelayAfterAction()
	{
		// Locks the cast point to where the target stands now, so a target that moves away later
		// does not carry the circle with it. Without a target the point is left as it is.
		if (_owner._TargetObject != null)
			_spawnPosition = _owner._TargetObject.transform.position;
		base.TargetDelayAfterAction();
	}

	public override void Leave()
	{
		base.Leave();

		if (_castingParticle != null)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_castingParticle.GetHashCode());
			_castingParticle = null;
		}

		if (_magicCircleParticle != null)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_magicCircleParticle.GetHashCode());
			_magicCircleParticle = null;
		}

		if (_pillarEffect != null)
		{
			// A finished cast keeps its pillar in the scene and only drops the reference; an
			// interrupted cast deletes it.
			if(!_IsEndCasting)
				SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_pillarEffect.GetHashCode());
			_pillarEffect = null;
		}

		_owner._NavAgentController.Stop(false);
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isPassChild = false;
		switch (evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				AnimationEvent animationEvent = evt as AnimationEvent;
				switch (animationEvent._AniEventType)
				{
					case AnimationEventType.SpawnParticle:		//파티클 스폰

						switch (animationEvent._KeyName)
						{
							case "01_casting":	//캐스팅중 파티클 스폰

								_castingParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(animationEvent._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _weaponRoot);
								isPassChild = true;
								break;

							case "01_magic-circle":
								
								// Both effects are created under the wizard, then moved to their
								// manager's root and placed at _spawnPosition, so they stay put
								// while the wizard moves.
								_magicCircleParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(animationEvent._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _owner.transform);
								_magicCircleParticle.transform.parent = SingletonGameObjectBase<ParticleManager>.Instance.gameObject.transform;
								_magicCircleParticle.transform.position = _spawnPosition;

								_pillarEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("01_pillar"), "AssetBundleCacheAutoDelete", _owner.transform);
								_pillarEffect.transform.position = _spawnPosition;
								_pillarEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
								
								bool isElite = GameUtil.IsMarked((int)_owner._ExistType, (int)Constants.ActorExistType.Elite);
								if(isElite)
								{
									// Elite wizards get a larger pillar, e.g. a scale of (1, 1, 1)
									// becomes (1.65, 1.65, 1.65).
									_pillarEffect.transform.localScale = _pillarEffect.transform.localScale * 1.65f;
								}
								
								isPassChild = true;
								break;
						}
						break;
					case AnimationEventType.EndAni:
						{
							if(_castingParticle != null)
							{
								SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_castingParticle.GetHashCode());
								_castingParticle = null;
							}
							_IsEndCasting = true;
							isPassChild = true;
						}
						break;
					case AnimationEventType.Attack:

						// The list returned by GameUtil.CloneBuffList, not _BuffEvents itself, is
						// recorded on the owner and spread around _spawnPosition.
						List<BuffEvent> clonedBuffs = GameUtil.CloneBuffList(_BuffEvents);
						_owner.SetSendBuffEvents(clonedBuffs);

						SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(clonedBuffs, _spawnPosition);
						isPassChild = true;
						break;
				}
				break;
		}

		if (isPassChild)
			return true;
		return base.OnMessage(senderObj, evt);
	}

}
