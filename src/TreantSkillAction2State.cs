/*
 * Runs the treant's second skill in three animated phases (start, loop and end), each with its own
 * effect, and spawns a timed ground area where the target stood. TargetDelayAfterAction records
 * that position, and StartSkillAnimation fixes the area lifetime and begins the start phase.
 * Update advances the phases once the base start delay is over. An Attack animation event creates
 * an effect projectile whose move state is the nested ground state, has the owner send part of the
 * buffs at once, and moves to the end phase, which then hands over to ActorAttackDelay.
 */
using UnityEngine;
using System.Collections.Generic;
using Proj;

public class TreantSkillAction2State : MonsterSkillStateBase
{
	#region action

	/// <summary>
	/// Ground area lifetime in seconds. It stays null until SetActionValue gets a positive float or
	/// StartSkillAnimation reads it from the data table, and it must be set before an Attack event
	/// reads Value.
	/// </summary>
	protected float? _loopTime = null;

	/// <summary>
	/// Move state of the ground-area projectile. It lives for _playTime seconds, applies buffs
	/// every _atkTick, and keeps one particle for each affected object, keyed by _UniqueCode.
	/// </summary>
	public class TrantGroundPlayState : BaseProjectileState
	{
		protected float _playTime;
		protected float _curTick;
		protected EffectProjectile _effectProjectile;
		protected int _effectPathKey;
		/// <summary>
		/// _curTick starts at 0, so the first Update ticks at once. With 0.02 s frames it runs
		/// 0.05, 0.03, 0.01, -0.01, giving a tick every third frame.
		/// </summary>
		protected float _atkTick = 0.05f;
		protected Dictionary<int, SimpleParticle> _particles = new Dictionary<int, SimpleParticle> ();

		public TrantGroundPlayState() {}

		public TrantGroundPlayState(Projectile owner) : base(owner) 
		{
			_effectProjectile = _owner as EffectProjectile;
		}

		public override void SetOwner(Projectile owner)
		{
			base.SetOwner(owner);

			_effectProjectile = _owner as EffectProjectile;
		}

		/// <summary>
		/// Index 0 is the play time as a float and index 1 is the particle key as an int. A value
		/// of another type leaves the field unchanged, but both indexes must exist.
		/// </summary>
		public override void SetActionValue (params object[] args)
		{
			if( args[0] is float )
				_playTime = (float)(args[0]);

			if( args[1] is int )
				_effectPathKey = (int)args[1];
		}

		public override void Enter()
		{
			base.Enter ();

			_effectProjectile.transform.localScale = Vector3.one;
		}

		public override void Update()
		{
			if (_playTime > 0)
				_playTime -= Time.deltaTime;

			// A play time of zero or less requests CommonEnd on the first Update.
			if (_playTime <= 0)
				_effectProjectile.ChangeState(Constants.ObjectState.CommonEnd);

			if (_curTick > 0)
				_curTick -= Time.deltaTime;

			if (_curTick <= 0)
			{
				_curTick = _atkTick;

				// The tick is sent to the projectile as an Attack animation event, the event type
				// this state's OnMessage handles by applying buffs.
				_effectProjectile.OnMessage (_effectProjectile, new AnimationEvent(string.Empty, AnimationEventType.Attack));
			}
		}

		public override void Leave()
		{
			base.Leave ();

			// Deletes every remaining particle and clears the map, so a later entry starts with no
			// stale keys.
			var particles = GenericHelper.DicToArray (_particles.Values);
			if(particles!=null)
			{
				for(int i=particles.Length-1;i>=0;--i)
					SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(particles[i].GetHashCode(), 0);
			}
			_particles.Clear ();
		}

		public override bool OnMessage(object sender, BaseEvent evt)
		{
			switch( evt._commonEventType )
			{
			case CommonEventType.AnimationEvent:
				AnimationEvent animationEvent = evt as AnimationEvent;
				switch( animationEvent._AniEventType )
				{
				case AnimationEventType.Attack:
					// Distributes a CloneBuffList copy of the owner's buffs; the returned objects
					// drive the particle sync.
					var objs = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs (GameUtil.CloneBuffList(_owner._Buffs)); 

					DelAddEffect(objs);
					break;
				}
				break;
			}
			return false;
		}

		/// <summary>
		/// Brings _particles in line with objs: it adds particles for new objects, then deletes
		/// those of objects no longer listed. For example, keys {A, B} with objs {B, C} create C's
		/// particle and delete A's.
		/// </summary>
		protected void DelAddEffect(List<ObjectBase> objs)
		{
			foreach(var obj in objs)
			{
				if (!_particles.ContainsKey (obj._UniqueCode))
				{
					var particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle (_effectPathKey, "AssetBundleCacheAutoDelete", obj.transform);

					_particles.Add (obj._UniqueCode, particle);
				}
			}

			// Keys are copied to an array first because entries are removed inside the loop. A
			// null result from DicToArray is skipped.
			var currKeys = GenericHelper.DicToArray (_particles.Keys);
			if(currKeys!=null)
			{
				for(int i=currKeys.Length-1;i>=0;--i)
				{
					bool isDel = true;
					foreach (var obj in objs)
					{
						if (obj._UniqueCode == currKeys [i])
						{
							isDel = false; break;
						}
					}
					if (isDel)
					{
						SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle (_particles [currKeys [i]].GetHashCode ());
						_particles.Remove (currKeys [i]);
					}
				}
			}
		}
	}

	#endregion

	#region actionValue
	protected enum State { Start, Loop, End, None}
	protected State _state = State.None;
	protected float _curTime = 0.0f;
	protected SimpleEffect _startEffect;
	protected SimpleEffect _loopEffect;
	protected SimpleEffect _endEffect;

	#endregion

	#region constructor

	public TreantSkillAction2State(MonsterRootBase owner) : base(owner) {}

	#endregion

	#region override
	public override string GetSkillAnimationName ()
	{
		return _owner.GetSkillAnimationName (2);
	}
	
	/// <summary>
	/// A positive float first argument overrides the table lifetime. Zero, a negative value or
	/// another type leaves _loopTime as it was.
	/// </summary>
	public override void SetActionValue (params object[] args)
	{
		base.SetActionValue (args);

		if( args[0] is float )
			if((float)args[0]>0.0f)
				_loopTime = (float)args[0];
	}

	public override void Enter ()
	{
		base.Enter ();
	}

	/// <summary>
	/// Spawn point of the ground area, set by TargetDelayAfterAction. It keeps its last value when
	/// there is no target.
	/// </summary>
	private Vector3 _spawnPos = Vector3.zero;
	/// <summary>
	/// Reads the lifetime only when none is set: the owner's monster_skill2_code selects the row
	/// whose proj_lifevalue is used.
	/// </summary>
	public override void StartSkillAnimation()
	{
		if (_loopTime == null)
		{
			int skillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData ( _owner._ObjectCode, "monster_skill2_code");
			_loopTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData ( skillCode, "proj_lifevalue");
		}

		_state = State.Start;
		_owner._AnimationController.Play(GetSkillAnimationName()+"_start" );
		_startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect (_owner.GetEffectPathKey ("2_start"), "AssetBundleCacheAutoDelete", _owner.transform);
	}

	public override void TargetDelayAfterAction()
	{
		if (_owner._TargetObject != null) 
		{
			_spawnPos = _owner._TargetObject.transform.position;
		}

		base.TargetDelayAfterAction ();
	}

	public override void Update ()
	{
		// While the base start delay is active, only UpdateDelay runs; phase updates begin after
		// it.
		UpdateTargetDelay ();
		if (_checkStartDelay == true)
		{
			UpdateDelay (); return;
		}

		switch( _state )
		{
		case State.Start: 
			UpdateStart (); break;
		case State.Loop:
			UpdateLoop (); break;
		case State.End:
			UpdateEnd (); break;
		}
	}

	/// <summary>
	/// Used by UpdateStart and by the Attack handler. It swaps the loop effect for the end effect
	/// and stops movement.
	/// </summary>
	protected void ChangeEndState()
	{
		_state = State.End;
		_owner._AnimationController.Play(GetSkillAnimationName()+"_end");
		_owner._MoveController.Stop();
		DeleteLoopEffect ();
		_endEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect (_owner.GetEffectPathKey ("2_end"), "AssetBundleCacheAutoDelete", _owner.transform);
	}

	/// <summary>
	/// A missing or dead target jumps to the end phase. Otherwise the loop phase begins once the
	/// start animation stops.
	/// </summary>
	protected void UpdateStart()
	{
		if (_owner._TargetObject==null || _owner._TargetObject._IsDie)
		{
			ChangeEndState ();
			return;
		}

		if( !_owner._AnimationController._IsPlaying )
		{
			_state = State.Loop;
			_owner._AnimationController.Play(GetSkillAnimationName()+"_loop");
			DeleteStartEffect ();
			_loopEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect (_owner.GetEffectPathKey ("2_loop"), "AssetBundleCacheAutoDelete", _owner.transform);
		}
	}

	protected void UpdateLoop()
	{
	}

	/// <summary>
	/// Leaves for ActorAttackDelay only after the end animation has finished.
	/// </summary>
	protected void UpdateEnd()
	{
		if( !_owner._AnimationController._IsPlaying )
			_owner.ChangeState(Constants.ObjectState.ActorAttackDelay);
	}

	protected void DeleteStartEffect()
	{
		if (_startEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect (_startEffect.GetHashCode ());
			_startEffect = null;
		}
	}

	protected void DeleteLoopEffect()
	{
		if (_loopEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect (_loopEffect.GetHashCode ());
			_loopEffect = null;
		}
	}

	protected void DeleteEndEffect()
	{
		if (_endEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect (_endEffect.GetHashCode ());
			_endEffect = null;
		}
	}

	/// <summary>
	/// Resets the phase and deletes all three effects, whichever phase the state was left in.
	/// </summary>
	public override void Leave ()
	{
		base.Leave ();

		_state = State.None;
		_curTime = 0.0f;
		DeleteStartEffect ();
		DeleteLoopEffect ();
		DeleteEndEffect ();
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isCheck = false;
		if (evt != null)
		{
			switch( evt._commonEventType )
			{
			case CommonEventType.AnimationEvent:
				AnimationEvent animationEvent = evt as AnimationEvent;
				switch( animationEvent._AniEventType )
				{
				case AnimationEventType.Attack:
					var projInfo = GameUtil.GetDefaultEffectProjectileInfo(_owner, _BuffEvents);

					// Collects every buff except code 330130018.
					var buffs = new List<BuffEvent>();
					foreach(var buff in projInfo._Buffs)
						if(buff._BuffCode!=330130018)buffs.Add(buff);

					var effectProjectile = new StateMachine<Constants.ObjectState, object> ();
					effectProjectile.AddState (Constants.ObjectState.CommonStart, new EffectProjectileReadyState());

					var stateArea = new TrantGroundPlayState ();
					stateArea.SetActionValue (_loopTime.Value, _owner.GetEffectPathKey ("2_state"));
					effectProjectile.AddState (Constants.ObjectState.CommonMove, stateArea);

					effectProjectile.AddState (Constants.ObjectState.CommonEnd, new EffectProjectileFinishState());

					// The area is created at _spawnPos with CommonStart, CommonMove (the ground
					// state, given _loopTime and the 2_state key) and CommonEnd.
					SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile (_owner.GetEffectPathKey ("2_area"), "AssetBundleCacheAutoDelete", _spawnPos, projInfo, effectProjectile);


					// The filtered buffs are sent by the owner and distributed immediately, not
					// over the area's lifetime.
					_owner.SetSendBuffEvents (buffs);
					SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs (buffs);

					// Walks backwards so RemoveAt keeps earlier indexes valid. Afterwards
					// projInfo._Buffs holds only entries with code 330130018.
					for(int i=projInfo._Buffs.Count-1;i>=0;--i)
					{
						if( buffs.Contains(projInfo._Buffs[ i ]) )
							projInfo._Buffs.RemoveAt( i );
					}

					ChangeEndState ();
					isCheck = true;
					break;
				}
				break;
			}
		}
		// A handled Attack returns true; anything else, including a null evt, goes to the base
		// class.
		if(isCheck)return isCheck;

		return base.OnMessage(senderObj, evt);
	}
	#endregion
}
