/*
 * Storm skill driven by animation events: they create the casting and swing particles, spawn storm
 * projectiles on Attack and release them on MovingStart. Each storm is an effect projectile with
 * its own state machine built from the three nested states. Ready plays the effect and waits; Play
 * homes in on the nearest hostile and sends an Attack message every tick interval; Finish hides
 * the projectile and marks it finished. _storms holds storms spawned but not yet released.
 * MovingStart moves them to Play and empties the list, and Leave ends any that are still waiting.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpiderOrcSkillAction4State : MonsterSkillStateBase
{
	/// <summary>
	/// Bone lookup filled on the first Enter and reused afterwards.
	/// </summary>
	protected Transform _rightHand;
	protected SimpleParticle _swingParticle;
	protected SimpleParticle _castingParticle;
	protected bool _isLoopParticle;
	List<Projectile> _storms;

	/// <summary>
	/// Holding phase for a storm; the MonsterRootBase constructor records only the owner monster,
	/// and the projectile is bound later through SetOwner.
	/// </summary>
	public class SpiderOrcSkill4StormReadyState : BaseProjectileState
	{
		protected EffectProjectile _effectProjectile;
		protected MonsterRootBase _spiderOrc;

		public SpiderOrcSkill4StormReadyState(MonsterRootBase spiderOrc)
		{
			_spiderOrc = spiderOrc;
		}

		public SpiderOrcSkill4StormReadyState(Projectile owner) : base(owner)
		{
		}
		public override void SetOwner(Projectile owner)
		{
			base.SetOwner(owner);

			// Cached cast that Enter uses to play the storm's effect.
			_effectProjectile = _owner as EffectProjectile;
		}
		public override void Enter()
		{
			base.Enter();

			_owner.transform.localScale = Vector3.one;
			_effectProjectile._Effect.Play();
		}
		public override void Update ()
		{
			base.Update ();
			// The storm ends as soon as its monster is null or dead, even before it is released.
			if(_spiderOrc == null || _spiderOrc._IsDie == true)
				_owner.ChangeState(Constants.ObjectState.CommonEnd);
		}

		public override bool OnMessage(object senderObj, BaseEvent evt)
		{
			bool retValue = false;
			switch(evt._commonEventType)
			{
			case CommonEventType.AnimationEvent:
				AnimationEvent animationEvent = evt as AnimationEvent;
				switch(animationEvent._AniEventType)
				{
				case AnimationEventType.EndAni:
					break;
				}
				break;
			}
			
			if( retValue )
				return true;
			return base.OnMessage (senderObj, evt);
		}
	}
	/// <summary>
	/// Active phase of a storm: it counts down a lifetime, homes toward a target picked among
	/// nearby hostiles, slows toward the projectile's base velocity and fires an Attack message
	/// every tick interval.
	/// </summary>
	public class SpiderOrcSkill4StormPlayState : BaseProjectileState
	{
		protected EffectProjectile _effectProjectile;
		protected Animation[] _animations = null;
		/// <summary>
		/// Nullable, so lifetime and tick interval are read from the projectile only on the first
		/// Enter and kept on later entries.
		/// </summary>
		protected float? _totalTime;
		protected float? _totalTickTime;
		protected float _curTime;
		protected float _curTickTime;

		protected MonsterRootBase _spiderOrc;

		public float _moveVelocity = 20f;

		public SpiderOrcSkill4StormPlayState(MonsterRootBase spiderOrc)
		{
			_spiderOrc = spiderOrc;
		}

		public SpiderOrcSkill4StormPlayState(Projectile owner) : base(owner)
		{
		}
		public override void SetOwner(Projectile owner)
		{
			base.SetOwner(owner);

			_effectProjectile = _owner as EffectProjectile;
		}
		public override void Enter()
		{
			base.Enter();

			if (!_totalTime.HasValue)
				_totalTime = _owner._LifeValue;

			if (!_totalTickTime.HasValue)
				_totalTickTime = _owner._AttackTickTime;

			_curTime = _totalTime.Value;
			_curTickTime = 0f;

			// Starts at three times the projectile velocity; CalcSpeed lowers it by 0.1 per
			// second. For example, a base of 0.02 starts at 0.06 and takes 0.4 s to fall back to
			// 0.02.
			_moveVelocity = _owner._Velocity * 3f;
		}
		public override void Leave()
		{
			base.Leave();
		}

		public override void Update ()
		{
			base.Update ();

			// The lifetime check uses the value left by the previous frame, so the frame that
			// drives it to zero or below still moves and may attack.
			if (_curTime <= 0f
				|| _spiderOrc == null || _spiderOrc._IsDie == true)
			{
				_owner.ChangeState(Constants.ObjectState.CommonEnd);
				return;
			}

			// The tick timer counts down only while positive, and 0 means an attack is due; it
			// starts at 0, so the first Update that passes the end check attacks at once.
			if (_curTickTime > 0f)
				_curTickTime -= Time.deltaTime;
			_curTime -= Time.deltaTime;

			// A dead target is dropped only when _StatusRenewal is set; otherwise it is kept and
			// still followed.
			if (_owner._StatusRenewal != null)
			{
				if (_owner._Target != null && _owner._Target._IsDie)
					_owner.SetTarget(null);
			}
			if (_owner._Target == null)
			{
				// Finds hostiles of the owner's force group in a full 360-degree arc and keeps the
				// one closest to the storm; an empty list leaves the target null, and the storm
				// does not move.
				List<Actor> actorList = SingletonGameObjectBase<ObjectManager>.Instance.FindActorList(_owner, 0.099999994f, _owner._HostileForceGroup, 360f, 0.049999997f);
				Actor closest = null;
				foreach (Actor a in actorList)
				{
					if (closest == null)
						closest = a;
					else if (Vector3.Distance(_owner.transform.position, a.transform.position) <
						Vector3.Distance(_owner.transform.position, closest.transform.position))
						closest = a;
				}

				if (closest != null)
					_owner.SetTarget(closest);
			}

			// Moves straight toward the target at _moveVelocity per second and stops closing in
			// once within 0.003 of it.
			if (_owner._Target != null && Vector3.Distance(_owner._Target.transform.position, _owner.transform.position) > 0.003f)
			{
				var target_dir = (_owner._Target.transform.position - _owner.transform.position).normalized;
				_owner.transform.position += target_dir * _moveVelocity * Time.deltaTime;
			}

			CalcSpeed();

			// Re-arms the timer with the full interval and sends an Attack animation event to the
			// projectile itself; with a 0.5 s interval it fires on the first frame, then about
			// every 0.5 s.
			if(_curTickTime <= 0f)
			{
				_curTickTime = (float)_totalTickTime;
				_owner.OnMessage(this, new AnimationEvent(string.Empty, AnimationEventType.Attack, 0));
			}
		}
		void CalcSpeed()
		{
			// Only decelerates and does not clamp, so the last step can end up to 0.1 × deltaTime
			// below _Velocity.
			if (_moveVelocity > 0 && _moveVelocity > _owner._Velocity)
				_moveVelocity -= 0.1f * Time.deltaTime;
		}
	}
	/// <summary>
	/// Terminal storm state: hides the projectile by scaling it to zero and flags it finished.
	/// </summary>
	public class SpiderOrcSkill4StormFinishState : BaseProjectileState
	{
		public SpiderOrcSkill4StormFinishState()
		{
			
		}
		public SpiderOrcSkill4StormFinishState(Projectile owner) : base(owner)
		{
		}
		public override void Enter()
		{
			_owner.transform.localScale = new Vector3(0f, 0f, 0f);
			_owner.SetFinished(true);
		}
	}

	public SpiderOrcSkillAction4State(MonsterRootBase owner) : base(owner)
	{
	}
	
	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(4);
	}

	public override void Enter()
	{
		base.Enter ();

		// The list is created once and cleared on every entry, so it starts each cast empty.
		if (_storms == null)
		{
			_storms = new List<Projectile>();
		}
		_storms.Clear();

		if (_rightHand == null)
		{
			_rightHand = GameUtil.FindTransformByName(_owner.transform, "Bip01 R Hand");
		}
	}

	public override void Leave()
	{
		base.Leave ();
		if (_swingParticle != null)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_swingParticle.GetHashCode(), 0f);
			_swingParticle = null;
		}
		if (_castingParticle != null)
		{
			SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_castingParticle.GetHashCode(), 0f);
			_castingParticle = null;
		}
		_isLoopParticle = false;
		// Storms that were spawned but not yet released by MovingStart are ended.
		if (_storms != null)
		{
			for (int iCount = 0; iCount < _storms.Count; iCount++)
			{
				if (_storms[iCount] != null)
					_storms[iCount].ChangeState(Constants.ObjectState.CommonEnd);
			}
			_storms.Clear();
		}
	}

	// 폭풍은 하나만 만들어내지만. 
	private void MakeStorm(Vector3 spawnPos)
	{
		// The rock_storm effect is created, stopped and passed to RemoveEffect before it becomes
		// the projectile's effect; the Ready state plays it again.
		Proj.EffectProjectileInfo effectInfo = GameUtil.GetDefaultEffectProjectileInfo(_owner, _BuffEvents);

		SimpleEffect simpleEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("rock_storm"), "AssetBundleCacheAutoDelete", _owner.transform, null);
		SingletonGameObjectBase<AsyncCreateManager>.Instance.CachingOrSetTrasnformInfo(_owner.GetEffectPathKey("rock_storm"), simpleEffect.gameObject);
		simpleEffect.Stop();
		SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect(simpleEffect.GetHashCode());
		effectInfo._Effect = simpleEffect;

		// Each storm gets a fresh state machine: CommonStart is Ready, CommonMove is Play and
		// CommonEnd is Finish, with Ready and Play given the owner monster for their death checks.
		StateMachine<Constants.ObjectState, object> projectileSm = new StateMachine<Constants.ObjectState, object>();
		projectileSm.SetGlobalState(new EffectProjectileGlobalState());

		projectileSm.AddState(Constants.ObjectState.CommonStart, new SpiderOrcSkill4StormReadyState(_owner));
		projectileSm.AddState(Constants.ObjectState.CommonMove, new SpiderOrcSkill4StormPlayState(_owner));
		projectileSm.AddState(Constants.ObjectState.CommonEnd, new SpiderOrcSkill4StormFinishState());

		Projectile storm = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(0, null, spawnPos, effectInfo, 
			projectileSm,
			_owner.transform);
		// Parents the storm under the ObjectManager's object, so later movement of the monster
		// does not carry the storm with it.
		storm.transform.parent = SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform;
		_storms.Add(storm);
	}
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool retValue = false;
		
		switch(evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
			AnimationEvent animationEvent = evt as AnimationEvent;
			switch(animationEvent._AniEventType)
			{
			case AnimationEventType.SpawnParticle:
				// Key names are lowered before matching, and the same lowered name is used as the
				// effect key, so "Swing" and "swing" both match.
				switch(animationEvent._KeyName.ToLower())
				{
				case "swing":
					_swingParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(animationEvent._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _owner.transform, null);
					break;
				case "casting":
					_castingParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(animationEvent._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _rightHand, null);
					break;
				}
				break;
			case AnimationEventType.Attack:
				// The spawn point sits one radius plus 0.005 ahead and the same distance to the
				// right; with a radius of 0.01 that is 0.015 forward and 0.015 right.
				Vector3 spawnPos = _owner.transform.position + _owner.transform.forward * (_owner._Radius + 0.005f) + _owner.transform.right * (_owner._Radius+ 0.005f);
				MakeStorm(spawnPos);
				// In fury a second storm spawns mirrored to the left, so two storms wait for
				// release.
				if(_owner._bFuryState == true)
				{
					spawnPos = _owner.transform.position + _owner.transform.forward * (_owner._Radius + 0.005f) + _owner.transform.right * -1f * (_owner._Radius+ 0.005f);
					MakeStorm(spawnPos);
				}
				retValue = true;
				break;

			case AnimationEventType.StartAni:
				// Any existing casting particle is deleted with a 1 s delay, then the field is
				// overwritten by the new particle on the right hand.
				if(_castingParticle != null)
				{
					SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_castingParticle.GetHashCode(), 1f);
				}								
				_castingParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey("casting"), "AssetBundleCacheAutoDelete", _rightHand, null);
				break;
			case AnimationEventType.EndAni:
				if(_castingParticle != null)
				{
					SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_castingParticle.GetHashCode(), 0f);
					_castingParticle = null;
				}
				break;
			// Every waiting storm is forced into Play and the list is emptied, so Leave does not
			// end storms that are already flying.
			case AnimationEventType.MovingStart:
				if (_storms != null)
				{
					int nTmpCount = _storms.Count;
					for (int iCount = 0; iCount < nTmpCount; iCount++)
					{
						_storms[iCount].ChangeState(Constants.ObjectState.CommonMove, true);
					}
					_storms.Clear();
				}
				break;
			}
			break;
		}
		
		if( retValue )
			return true;
		return base.OnMessage (senderObj, evt);
	}
}
