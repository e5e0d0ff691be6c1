/*
 * Runs a breath skill in three phases: a start clip, a timed loop and an end clip, each with its
 * own effect. During the loop, an Attack animation event is raised every _attackTime seconds, and
 * OnMessage turns each one into a warning circle placed at a seeded random spot. Update counts
 * every circle down. An expired circle spawns a "4_rain" effect wrapped in a projectile driven by
 * its own three-state machine, and the circle is then removed. Leave deletes the effects, resets
 * the timers and discards any circles still waiting.
 */
using UnityEngine;
using Constants;
using Holoville.HOTween;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using System.Collections.Generic;
using OBTARIX;


public class MagmaLavaSkillAction4State : MonsterSkillStateBase
{
	protected MagmaLavaSkillAction4State.State _state;
	/// <summary>
	/// Default loop length. SetActionValue may replace it, and StartSkillAnimation overwrites it
	/// from the data table, using 7 when that value is zero or negative.
	/// </summary>
	protected float _totalBreathTime = 5.0F;
	protected float _curBreathTime;
	/// <summary>
	/// Interval between Attack events in the loop; a 5 s loop yields about 5 / 0.11 ≈ 45 circles.
	/// </summary>
	protected float _attackTime = 0.11F;
	protected float _curatkTime;
	/// <summary>
	/// Upper bound passed to Random.Range in GetLength, with the owner's radius as the other bound.
	/// </summary>
	protected float _attackLength = 0.07F;
	protected SimpleEffect _startEffect;
	protected SimpleEffect _breathEffect;
	/// <summary>
	/// Seed taken from FieldPlayManager at skill start. Each random draw replaces it with a new
	/// value, so the sequence of positions depends only on the starting seed.
	/// </summary>
	private int _useSeed;
	protected float _warningTime = 1.0F;
	/// <summary>
	/// Circles still in their warning countdown; each entry becomes a rain projectile when its time
	/// runs out.
	/// </summary>
	protected List<MagmaLavaSkillAction4State.TargetCircle> _targetCircles = new List<MagmaLavaSkillAction4State.TargetCircle>();

	public MagmaLavaSkillAction4State (MonsterRootBase owner) : base(owner)
	{
	}

	public override string GetSkillAnimationName ()
	{
		return _owner.GetSkillAnimationName (4);
	}

	public override void SetActionValue (params object[] args)
	{
		base.SetActionValue (args);
		// Only a positive float replaces the loop length; any other first argument leaves the
		// current value.
		if (args [0] is float && (float)args [0] > 0F) {
			_totalBreathTime = (float)args [0];
		}
	}

	public override void Enter ()
	{
		base.Enter ();
	}

	public override void StartSkillAnimation ()
	{
		_state = State.Start;
		_owner._MoveController.Stop ();
		_owner._AnimationController.Play (GetSkillAnimationName () + "_start", _owner._AtkSpeed, WrapMode.ClampForever, false);
		_startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect (_owner.GetEffectPathKey ("4_start"), "AssetBundleCacheAutoDelete", _owner.transform);
		_startEffect.SetAnimationSpeed (_owner._AtkSpeed);

		// The skill row is found through monster_skill4_code, and its proj_lifevalue becomes the
		// loop length, overriding any value from SetActionValue.
		int _keyCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData (_owner._ObjectCode, "monster_skill4_code");
		_totalBreathTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData (_keyCode, "proj_lifevalue");
		if (_totalBreathTime <= 0) {
			_totalBreathTime = 7.0F;
		}
		// The seed is captured once per cast, before any circle is placed.
		_useSeed = SingletonGameObjectBase<FieldPlayManager>.Instance.GetSyncedSeed ();
	}

	protected void UpdateStart ()
	{
		// When the clamped start clip stops, the looping clip and breath effect begin and the
		// start effect is dropped.
		if (!_owner._AnimationController._IsPlaying) {
			_state = State.Loop;
			_owner._AnimationController.Play (GetSkillAnimationName () + "_loop", _owner._AtkSpeed, WrapMode.Loop, false);
			_breathEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect (_owner.GetEffectPathKey ("4_loop"), "AssetBundleCacheAutoDelete", _owner.transform);
			_breathEffect.SetAnimationSpeed (_owner._AtkSpeed);

			if (_startEffect != null) {
				SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect (_startEffect.GetHashCode ());
				_startEffect = null;
			}
		}
	}

	protected void UpdateLoop ()
	{
		_curBreathTime += Time.deltaTime;
		if (_curBreathTime >= _totalBreathTime) {
			_state = State.End;
			_owner._AnimationController.Play (GetSkillAnimationName () + "_end", _owner._AtkSpeed, WrapMode.ClampForever, false);
			if (_breathEffect != null) {
				SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect (_breathEffect.GetHashCode ());
				_breathEffect = null;
			}
		} else {
			// After Leave, _curatkTime is 0, so the first loop frame fires an Attack right away
			// and then waits 0.11 s before the next one.
			_curatkTime -= Time.deltaTime;
			if (_curatkTime <= 0.0F) {
				_curatkTime = _attackTime;

				// A synthetic Attack event carrying the current clip name, the same kind of event
				// this state's OnMessage turns into a warning circle.
				_owner.OnMessage (_owner, new AnimationEvent (_owner._AnimationController._CurrentClipName, AnimationEventType.Attack, 0));
			}
		}
	}

	protected void UpdateEnd ()
	{
		if (!_owner._AnimationController._IsPlaying) {
			// Once the end clip finishes, the monster moves to its attack-delay state.
			_owner.ChangeState (Constants.ObjectState.ActorAttackDelay);
		}
	}

	public override void Update ()
	{
		UpdateTargetDelay ();
		// While the start delay is pending, the method returns before the phase switch and the
		// circle countdown, so circles do not tick either.
		if (_checkStartDelay) {
			UpdateDelay ();
			return;
		}
		switch (_state) {
		case State.Start:
			{
				UpdateStart ();
				break;
			}
		case State.Loop:
			{
				UpdateLoop ();
				break;
			}
		case State.End:
			{
				UpdateEnd ();
				break;
			}
		}

		// The list is walked backward so that removing entry i does not shift entries still to be
		// visited.
		for (int i = _targetCircles.Count - 1; i >= 0; i--) {
			if (_targetCircles [i]._WarningTime > 0.0F) {
				_targetCircles [i]._WarningTime -= Time.deltaTime;
			}

			if (_targetCircles [i]._WarningTime <= 0.0F) {
				Proj.EffectProjectileInfo am = GameUtil.GetDefaultEffectProjectileInfo (_owner, _BuffEvents);

				// Each rain projectile gets a fresh machine. The ready state jumps straight to
				// move, the play state ends when its effect's animations stop or the spawner is
				// gone or dead, and the finish state shrinks the projectile and marks it finished.
				StateMachine<Constants.ObjectState, object> _sm = new StateMachine<Constants.ObjectState, object> ();
				_sm.SetGlobalState (new EffectProjectileGlobalState ());
				_sm.AddState (Constants.ObjectState.CommonStart, new MagmaLavaPoisonProjectileReadyState ());
				_sm.AddState (Constants.ObjectState.CommonMove, new MagmaLavaPoisonProjectilePlayState (_owner));
				_sm.AddState (Constants.ObjectState.CommonEnd, new MagmaLavaPoisonProjectileFinishState ());

				// The effect is created at the circle's position and rotation, stopped and passed
				// to RemoveEffect, then attached as the projectile's effect. The play state's
				// Enter starts it again.
				SimpleEffect o = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect (_owner.GetEffectPathKey ("4_rain"), "AssetBundleCacheAutoDelete", _targetCircles [i]._TargetCircle.transform.position, _targetCircles [i]._TargetCircle.transform.rotation, null);
				if (o != null) {
					o.Stop ();
					SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect (o.GetHashCode ());
					am._Effect = o;

					Projectile am2 = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile (0, null, _targetCircles [i]._TargetCircle.transform.position, am, _sm, _owner.transform);
					am2.transform.parent = SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform;
				}

				// The circle particle is deleted even if the rain effect could not be created.
				SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle (_targetCircles [i]._TargetCircle.GetHashCode ());
				_targetCircles.Remove (_targetCircles [i]);
			}
		}
	}

	public override void Leave ()
	{
		base.Leave ();
		_curBreathTime = 0.0F;
		_curatkTime = 0.0F;
		if (_startEffect != null) {
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect (_startEffect.GetHashCode ());
			_startEffect = null;
		}
		if (_breathEffect != null) {
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect (_breathEffect.GetHashCode ());
			_breathEffect = null;
		}

		// Pending circles are deleted here so none of them turns into rain after the skill ends.
		if (_targetCircles.Count > 0) {
			for (int i = _targetCircles.Count - 1; i >= 0; i--) {
				SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle (_targetCircles [i]._TargetCircle.GetHashCode ());
				_targetCircles.Remove (_targetCircles [i]);
			}
		}
		_targetCircles.Clear ();
	}

	public override bool OnMessage (object senderObj, BaseEvent evt)
	{
		bool isOperated = false;

		switch (evt._commonEventType) {
		case CommonEventType.AnimationEvent:
			{
				AnimationEvent animationEvent = evt as AnimationEvent;
				switch (animationEvent._AniEventType) {
				case AnimationEventType.Attack:
					{
						SimpleParticle circle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle (_owner.GetEffectPathKey ("tempcircle"), "AssetBundleCacheAutoDelete", _owner.transform);
						circle.transform.parent = SingletonGameObjectBase<ParticleManager>.Instance.gameObject.transform;
						// A draw below 30 out of GetRandomRange(0, 100) places the circle near the
						// target. Otherwise the circle, created at the owner's position, is
						// shifted along forward and right by two independently signed lengths, for
						// example 0.05 forward and -0.06 right.
						int random = GameUtil.GetRandomRange (0, 100);
						if (random < 30) {
							circle.transform.position = GetRandomPosition ();
						} else {
							circle.transform.position = circle.transform.position + _owner.transform.forward * GetLength () + _owner.transform.right * GetLength ();
						}

						MagmaLavaSkillAction4State.TargetCircle targetCircle = new MagmaLavaSkillAction4State.TargetCircle ();
						targetCircle._TargetCircle = circle;
						targetCircle._WarningTime = _warningTime;
						_targetCircles.Add (targetCircle);
						isOperated = true;
						break;
					}
				}
				break;
			}
		}

		if (isOperated) {
			return true;
		}

		return base.OnMessage (senderObj, evt);
	}

	protected float GetLength ()
	{
		int _reverse = 1;
		// The global Random seed is swapped for _useSeed and restored before returning, so other
		// Random users keep their own sequence.
		int _seed = UnityEngine.Random.seed;
		UnityEngine.Random.seed = _useSeed;
		// Range(0, 10000) * 0.01 spans 0–100, so a value under 50 flips the sign about half the
		// time.
		if (UnityEngine.Random.Range (0f, 10000f) * 0.01f < 50f) {
			_reverse = -1;
		}
		float l = UnityEngine.Random.Range (_owner._Radius, _attackLength);
		// The next seed is drawn from the seeded stream before the global seed is restored, which
		// moves the next call on to a new value.
		_useSeed = UnityEngine.Random.Range (1, 10000);
		UnityEngine.Random.seed = _seed;
		return _reverse * l;
	}

	protected Vector3 GetRandomPosition ()
	{
		int _reverse = 1;
		int _seed = UnityEngine.Random.seed;
		UnityEngine.Random.seed = _useSeed;
		if (UnityEngine.Random.Range (0f, 10000f) * 0.01f < 50f) {
			_reverse = -1;
		}

		// With a target, the point lies on the target's forward axis, 0 to three target radii away
		// in either direction; a radius of 0.02 gives up to 0.06.
		if (_owner._TargetObject != null) {
			Vector3 p = _owner._TargetObject.transform.position;
			float l = UnityEngine.Random.Range (0f, _owner._TargetObject._Radius * 3f);
			p += _owner._TargetObject.transform.forward * (l * _reverse);
			_useSeed = UnityEngine.Random.Range (1, 10000);
			UnityEngine.Random.seed = _seed;
			return p;
		}

		// Without a target, the point is 5 * 0.01 = 0.05 ahead of the owner, shifted up to 0.03
		// forward or back.
		Vector3 pos = _owner.transform.position + _owner.transform.forward * 5 * 0.01f;
		float lenth = UnityEngine.Random.Range (0f, 0.03F); //0~0.03
		pos += _owner.transform.forward * (lenth * _reverse);

		_useSeed = UnityEngine.Random.Range (1, 10000);
		UnityEngine.Random.seed = _seed;

		return pos;
	}

	#region Inner Class
	protected enum State
	{
		Start,
		Loop,
		End,
	}

	public class TargetCircle
	{
		public SimpleParticle _TargetCircle;
		public float _WarningTime;
	}

	public class MagmaLavaPoisonProjectileReadyState : BaseProjectileState
	{
		/// <summary>
		/// The parameterless constructor is the one used when the rain state machine is built.
		/// </summary>
		public MagmaLavaPoisonProjectileReadyState ()
		{
		}

		public MagmaLavaPoisonProjectileReadyState (Projectile owner) : base (owner)
		{
		}

		public override void Enter ()
		{
			// Switches to CommonMove as soon as it is entered, so the projectile spends no time in
			// the ready state.
			_owner.ChangeState (Constants.ObjectState.CommonMove);
		}
	}

	public class MagmaLavaPoisonProjectilePlayState : BaseProjectileState
	{
		protected EffectProjectile _effectProjectile;
		protected UnityEngine.Animation[] _animations; 

		Actor _spawner;

		/// <summary>
		/// Stores the monster that cast the rain, so the projectile can end early once that monster
		/// is gone or dead.
		/// </summary>
		public MagmaLavaPoisonProjectilePlayState (Actor spawner)
		{
			_spawner = spawner;
		}

		public MagmaLavaPoisonProjectilePlayState (Projectile owner) : base (owner)
		{
		}

		public override void SetOwner (Projectile owner)
		{
			base.SetOwner (owner);
			// The cast result is cached so Enter and Update can reach the projectile's _Effect.
			_effectProjectile = _owner as EffectProjectile;
		}

		public override void Enter ()
		{
			base.Enter ();
			_effectProjectile._Effect.Play ();
			// The child Animation components are collected once here; Update polls them each
			// frame.
			_animations = _effectProjectile._Effect.GetComponentsInChildren<UnityEngine.Animation> ();
		}

		public override void Update ()
		{
			// _isEnd starts true, so it stays true unless some child animation is still playing;
			// an effect with no Animation components ends on the first Update.
			bool _isEnd = true;
			if (_animations != null) {
				for (int i = 0; i < _animations.Length; i++) {
					if (_animations [i].isPlaying) {
						_isEnd = false;
						break;
					}
				}
			}

			// A missing or dead spawner ends the rain even while its animation is still playing.
			if (_spawner == null || (_spawner != null && _spawner._IsDie)) {
				_isEnd = true;
			}

			if (_isEnd) {
				_effectProjectile.ChangeState (Constants.ObjectState.CommonEnd);
				return;
			}
		}
	}

	public class MagmaLavaPoisonProjectileFinishState : BaseProjectileState
	{
		public MagmaLavaPoisonProjectileFinishState ()
		{
		}

		public MagmaLavaPoisonProjectileFinishState (Projectile owner) : base (owner)
		{
		}

		public override void Enter ()
		{
			// Scaling to zero hides the projectile before SetFinished(true) hands it back for
			// cleanup.
			_owner.transform.localScale = new Vector3 (0, 0, 0);
			_owner.SetFinished (true);
		}
	}
	#endregion
}
