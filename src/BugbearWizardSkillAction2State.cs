/*
 * Runs the bugbear wizard's second skill. Animation events first spawn a casting particle on the
 * weapon_r bone, then launch a projectile that runs its own small state machine. The projectile
 * starts attached to the wizard and is released into the world when the animation ends. The elite
 * flag picks between two projectile play states. Leaving the state before the animation ends
 * finishes a projectile still in flight and removes the casting particle.
 */
using UnityEngine;

using Proj;

public class BugbearWizardSkillAction2State : MonsterSkillStateBase
{
	protected Transform _weaponRoot;
	protected SimpleParticle _castingParticle;
	protected Projectile _projectile;
	protected bool _IsEndCasting = false;
	protected bool _IsLookAt = false;
	protected bool _isElite;

	public BugbearWizardSkillAction2State(MonsterRootBase owner) : base(owner) { }
	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(2);
	}

	public override void Enter()
	{
		// Without a target the state hands over to ActorNextActionThink and returns before
		// base.Enter, so none of the fields below are reset.
		if (_owner._TargetObject == null)
		{
			_owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
			return;
		}

		base.Enter();

		// The weapon_r bone is looked up once and cached for later entries.
		if (_weaponRoot == null)
			_weaponRoot = GameUtil.FindTransformByName(_owner.transform, "weapon_r");

		_isElite = GameUtil.IsMarked((int)_owner._ExistType, (int)Constants.ActorExistType.Elite);	//< 보스유무 >

		_IsEndCasting = false;
		_IsLookAt = true;
		_projectile = null;
	}

	public override void Update()
	{
		base.Update();
	}

	public override void Leave()
	{
		base.Leave();

		// Only a projectile from an interrupted cast is driven to CommonEnd, whose finish state
		// marks it finished; after EndAni the projectile is left to run on its own.
		if (_IsEndCasting == false && _projectile != null)
			_projectile.ChangeState(Constants.ObjectState.CommonEnd);

		if (_castingParticle != null)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_castingParticle.GetHashCode());
			_castingParticle = null;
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
					case AnimationEventType.MovingEnd:
						break;

					case AnimationEventType.SpawnParticle:		//파티클 스폰

						switch (animationEvent._KeyName)
						{
							case "02_casting":

								_castingParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(animationEvent._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _weaponRoot);
								isPassChild = true;
								break;
							case "02_atk":

								//투사체 발사
								EffectProjectileInfo defaultInfo = GameUtil.GetDefaultEffectProjectileInfo(_owner, _BuffEvents);
								
								// Holds the start, move and end states for the projectile; the
								// elite play state also receives the life value and tick time from
								// the default projectile info.
								StateMachine<Constants.ObjectState, object> projectileState = new StateMachine<Constants.ObjectState, object>();
								projectileState.SetGlobalState(new EffectProjectileGlobalState());
								projectileState.AddState(Constants.ObjectState.CommonStart, new ParticleEffectProjectileReadyState());
								if (_isElite == false)
								{
									BugbearWizardSkillAction2ProjectilePlayState playState = new BugbearWizardSkillAction2ProjectilePlayState(_owner);
									projectileState.AddState(Constants.ObjectState.CommonMove, playState);
								}
								else
								{
									BugbearWizardBossSkillAction2ProjectilePlayState playState = new BugbearWizardBossSkillAction2ProjectilePlayState(_owner);
									playState.SetActionValue(defaultInfo._LifeValue, defaultInfo._AttackTickTime);
									projectileState.AddState(Constants.ObjectState.CommonMove, playState);
								}
								projectileState.AddState(Constants.ObjectState.CommonEnd, new BugbearWizardSkill2FinishState());
								// Spawned at the wizard's position and given the wizard's
								// transform, which EndAni later replaces as parent with the
								// ObjectManager object.
								_projectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey(animationEvent._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _owner.transform.position, defaultInfo, projectileState, _owner.transform);
								break;
						}
						break;
					case AnimationEventType.EndAni:
						{
							if (_castingParticle != null)
							{
								SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_castingParticle.GetHashCode());
								_castingParticle = null;
							}
							_IsEndCasting = true;
							_IsLookAt = false;
							// Moving the projectile under the ObjectManager object stops it from
							// following the wizard's later movement.
							_projectile.transform.parent = SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform;
							isPassChild = true;
						}
						break;
					case AnimationEventType.Attack:

						break;
				}
				break;
		}

		// Only the events handled above stop here; MovingEnd, Attack and all other events go on to
		// the base state.
		if (isPassChild)
			return true;
		return base.OnMessage(senderObj, evt);
	}

	public class BugbearWizardSkill2FinishState : BaseProjectileState
	{
		public BugbearWizardSkill2FinishState() : base() { }
		public BugbearWizardSkill2FinishState(Projectile owner) : base(owner) { }

		/// <summary>
		/// Entered when the projectile reaches CommonEnd, including when Leave forces it there.
		/// </summary>
		public override void Enter()
		{
			_owner.SetFinished(true);
		}
	}
}
