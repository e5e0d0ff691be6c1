/*
 * Fires the shaman's skill 3, a fan of ghost ball projectiles. Enter caches the weapon and
 * shot_dummy transforms, StartSkillAnimation adds a particle on the weapon, and the Attack
 * animation event spawns one shadowed projectile per direction. EndAni or Leave removes the
 * particle, and Update moves to ActorAttackDelay once the clip stops.
 */
using Constants;
using UnityEngine;

public class BlackOrcShamanSkillAction3State : MonsterSkillStateBase
{
	/// <summary>
	/// _angle is the step in degrees between neighbouring projectiles and _count the number fired;
	/// with 40 and 9 the fan spans -160 to 160 degrees.
	/// </summary>
	protected float _angle = 40;
	protected int _count = 9;

	private Transform _weaponTrans;
	private Transform _attackTrans;
	protected Vector3? _shootingPos;
	protected SimpleParticle _particle_weapon;

	public BlackOrcShamanSkillAction3State(MonsterRootBase owner) : base(owner)
	{
	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(3);
	}

	public override void Enter()
	{
		base.Enter();

		if (_weaponTrans == null)
		{
			_weaponTrans = GameUtil.FindTransformByName(_owner.transform, "Dummy_weapon");
		}

		if (_attackTrans == null)
		{
			_attackTrans = GameUtil.FindTransformByName(_owner.transform, "shot_dummy");
		}
	}

	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();

		_particle_weapon = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(
			_owner.GetEffectPathKey("link_ghost_ball"), "AssetBundleCacheAutoDelete", _weaponTrans);
	}

	public override void Update()
	{
		UpdateTargetDelay();

		// While the start delay is pending only the delay advances; the end-of-animation check
		// begins after it clears.
		if (_checkStartDelay == true)
		{
			UpdateDelay();
			return;
		}

		if (_owner._AnimationController._IsPlaying == false)
		{
			_owner.ChangeState(ObjectState.ActorAttackDelay);
		}
	}

	public override void Leave()
	{
		base.Leave();

		if (_particle_weapon != null)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_particle_weapon.GetHashCode());
			_particle_weapon = null;
		}

		_owner._NavAgentController.Stop(false);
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
						// 9 >> 1 is 4, so i runs from -4 to 4 and fires 9 projectiles; an even
						// count such as 8 would also fire 9.
						int directionIndex = _count >> 1;

						for (int i = -directionIndex; i <= directionIndex; ++i)
						{
							Proj.ProjectileInfo defaultProjectileInfo = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);
							defaultProjectileInfo._ExplosionEffectPathKey = _owner.GetEffectPathKey("01_hit");
							// Life shrinks by the length of an offset built from the default
							// info's move direction, which is replaced afterwards.
							defaultProjectileInfo._LifeValue -= Vector3.Distance(new Vector3(0, 0, 0), defaultProjectileInfo._MoveDirection * 2.75f * 0.01f + Vector3.up * 0.01f);
							// Turns forward by _angle times i about the vertical axis, relative to
							// the owner's local rotation; i = -1 gives -40 degrees.
							Vector3 direction = _owner.transform.localRotation * Quaternion.Euler(0, _angle * i, 0) * Vector3.forward;
							// Dropping the vertical part keeps every projectile travelling level.
							defaultProjectileInfo._MoveDirection = new Vector3(direction.x, 0f, direction.z);

							Projectile listner = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(
								_owner.GetEffectPathKey("ghost_ball"), "AssetBundleCacheAutoDelete", _attackTrans.position + defaultProjectileInfo._MoveDirection * 0.01f, defaultProjectileInfo, null);

							GameObject shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(listner.gameObject, 1.0f, 0f, Constants.ShadowType.Projectile);
							shadow.transform.localRotation = Quaternion.identity;
							Vector3 angle = shadow.transform.localPosition;
							// Sets the shadow's local height to 0.9 times the owner's height minus
							// shot_dummy's, negative when the muzzle is above the owner's
							// position.
							angle.y = (_owner.transform.position.y - _attackTrans.position.y) * 0.9f;
							shadow.transform.localPosition = angle;
							listner.transform.LookAt(listner.transform.position + defaultProjectileInfo._MoveDirection * 0.01f);
						}

						eventProcResult = true;
					}
					break;
					case AnimationEventType.EndAni:
					{
						// The event is not marked handled here, so after the particle is removed
						// the base handler also receives EndAni.
						if (_particle_weapon != null)
						{
							SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_particle_weapon.GetHashCode());
							_particle_weapon = null;
						}
					}
					break;
				}
			}
			break;
		}

		if (eventProcResult == false)
		{
			return base.OnMessage(senderObj, evt);
		}

		return true;
	}
}
