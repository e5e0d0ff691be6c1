/*
 * Skill 5 throws a projectile from the head bone toward the target. TargetDelayAfterAction records
 * the target's position and turns the monster to face it. Each Attack animation event then calls
 * AttackThrow, which builds a three-point arc clipped to a maximum length and launches a
 * projectile whose machine runs ready, throw and finish states. The throw state tweens along the
 * arc, applies instant damage buffs on arrival, then keeps a ground effect and applies timed
 * damage buffs at each tick. This lasts until the buff's time runs out or the shooter is gone or
 * dead.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;
using Constants;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class MagmaLavaSkillAction5State : MonsterSkillStateBase
{
	protected Transform _headBone;
	protected bool _isTrace;

	private Vector3 _targetPos = Vector3.zero;
	protected float _maxLength = 0.08F;
	protected SimpleEffect _startEffect;

	public MagmaLavaSkillAction5State (MonsterRootBase owner) : base(owner)
	{
	}

	public override void SetActionValue (params object[] args)
	{
		base.SetActionValue (args);
		if (args [0] is float && (float)args [0] > 0F) {
			// The argument is in hundredths of a unit: 8 gives 0.08. AttackThrow later replaces
			// this value from the data table.
			_maxLength = (float)args [0] * 0.01F;
		}
	}

	public override string GetSkillAnimationName ()
	{
		return _owner.GetSkillAnimationName (5);
	}

	public override void Enter ()
	{
		if (_headBone == null) {
			// The bone is looked up by name only once and cached for later throws.
			_headBone = GameUtil.FindTransformByName (_owner.transform, "Bone12");
		}
		base.Enter ();
	}

	public override void StartSkillAnimation ()
	{
		base.StartSkillAnimation ();
		_startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect (_owner.GetEffectPathKey ("5_start"), "AssetBundleCacheAutoDelete", _owner.transform);
		_startEffect.SetAnimationSpeed (_owner._AtkSpeed);
	}

	public override void TargetDelayAfterAction ()
	{
		if (_owner._TargetObject != null) {
			// The target position is captured here rather than at throw time, so the projectile
			// heads for where the target stood when the delay ended.
			_targetPos = _owner._TargetObject.transform.position;
			_owner.transform.LookAt(_owner._TargetObject.transform);
		}
		base.TargetDelayAfterAction();
	}

	public override void Update ()
	{
		base.Update ();
	}

	public override void Leave ()
	{
		base.Leave ();
		_isTrace = false;
		if (_startEffect != null) {
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect (_startEffect.GetHashCode ());
			_startEffect = null;
		}
	}

	public override bool OnMessage (object senderObj, BaseEvent evt)
	{
		bool isOperated = false;

		switch (evt._commonEventType) {
		case CommonEventType.AnimationEvent:
			{
				AnimationEvent animationEvent = evt as AnimationEvent;
				switch (animationEvent._AniEventType) {
				case AnimationEventType.MovingStart:
					{
						// MovingStart and MovingEnd only toggle _isTrace; they still fall through
						// to base.OnMessage.
						_isTrace = true;
						break;
					}
				case AnimationEventType.MovingEnd:
					{
						_isTrace = false;
						break;
					}
				case AnimationEventType.Attack:
					{
						AttackThrow ();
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

	private void AttackThrow ()
	{
		// Speed and range come from the row found through monster_skill5_code; proj_lifevalue of 8
		// sets _maxLength to 0.08.
		int _keyCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData (_owner._ObjectCode, "monster_skill5_code");

		float _projSpeed = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData (_keyCode, "proj_spd");
		float _projLifeValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData (_keyCode, "proj_lifevalue");
		_maxLength = _projLifeValue * 0.01F;

		// Projectile speed scales with attack speed: 10 at attack speed 1.5 becomes 15.
		_projSpeed *= _owner._AtkSpeed;

		Proj.ProjectileInfo info = GameUtil.GetDefaultProjectileInfo (_owner, _BuffEvents);

		Vector3 headPos = _headBone.transform.position;

		float _length = _maxLength;
		// Length is the owner-to-target distance minus the horizontal owner-to-head distance. With
		// a target 0.1 away and the head 0.02 ahead, that gives 0.08. The result is capped at
		// _maxLength; a target nearer than the head gives a negative length, pointing the arc
		// backward.
		_length = Vector3.Distance (_owner.transform.position, _targetPos) - Vector3.Distance (_owner.transform.position, new Vector3 (headPos.x, _owner.transform.position.y, headPos.z));
		if (_length > _maxLength) {
			_length = _maxLength;
		}
		// The arc runs from the head, through 40 % of the length ahead at head height, to the full
		// length ahead at the owner's ground height under the head.
		Vector3[] path = new Vector3[3] {
			headPos,
            headPos + (_owner.transform.forward * _length * 0.4F),
            new Vector3 (headPos.x, _owner.transform.position.y, headPos.z) + (_owner.transform.forward * _length)
        };

		StateMachine<Constants.ObjectState, object> _sm = new StateMachine<Constants.ObjectState, object> ();

		ProjectileReadyState _readyState = new ProjectileReadyState ();
		_readyState.SetActionValue (0F);
		_sm.AddState (Constants.ObjectState.CommonStart, _readyState);

		MagmaLavaPoisonThrowState _throwState = new MagmaLavaPoisonThrowState ();
		// Arguments map by position in SetActionValue: the path, the ground effect key, owner
		// scale into _scale, projSpeed * 0.01 into _atkSpeed (kept only if positive) and
		// 0.099999994 into _throwSpeed, which drives the tween.
		_throwState.SetActionValue (path, _owner.GetEffectPathKey ("5_continuetile"), _owner._Scale, _projSpeed * 0.01F, 0.099999994F);
		_sm.AddState (Constants.ObjectState.CommonMove, _throwState);

		_sm.AddState (Constants.ObjectState.CommonEnd, new ProjectileFinishState ());

		Projectile proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile (_owner.GetEffectPathKey ("5_launch"), "AssetBundleCacheAutoDelete", headPos, info, _sm);
		// Faces the projectile along its info's move direction at launch.
		proj.transform.LookAt (proj.transform.position + info._MoveDirection * 0.01F);
	}

	#region Inner Class
	public class MagmaLavaPoisonThrowState : BaseProjectileState
	{
		protected Vector3[] _path;
		protected float _scale;
		protected float _throwSpeed;
		protected float _curTick;

		SimpleEffect _groundEff;
		protected int _groundEffectPathKey;

		List<BuffEvent> _damageBuffs;
		bool _startGroundDamage;
		protected bool _isExplosion;
		protected float _atkSpeed = 1;

		protected float _totalTime = 2.0F;
		/// <summary>
		/// Defaults for ground damage. SpawnGroundEffect replaces them with the first timed damage
		/// buff's total and tick times.
		/// </summary>
		protected float _attackTerm = 3.0F;

		protected List<int> _attackedActorSeqs = new List<int> ();

		public MagmaLavaPoisonThrowState ()
		{
		}

		public MagmaLavaPoisonThrowState (Projectile owner) : base (owner)
		{
		}

		/// <summary>
		/// Reports the end as soon as the projectile, its shooter, or the shooter's life is gone;
		/// damage is skipped and the ground phase stops.
		/// </summary>
		protected bool CheckEnd ()
		{
			if (_owner == null) {
				return true;
			}

			if (_owner._ShootingOwner == null) {
				return true;
			}

			if (_owner._ShootingOwner._IsDie) {
				return true;
			}

			return false;
		}

		public override void SetActionValue (params object[] args)
		{
			if (args [0] is Vector3[]) {
				_path = args [0] as Vector3[];
			}

			if (args [1] is int) {
				_groundEffectPathKey = (int)args [1];
			}

			if (args [2] is float) {
				_scale = (float)args [2];
			}

			if (args [3] is float && (float)args [3] > 0F) {
				_atkSpeed = (float)args [3];
			}

			if (args [4] is float) {
				_throwSpeed = (float)args [4];
			}
		}

		public override void Enter ()
		{
			base.Enter ();
			// SpeedBased makes _throwSpeed a speed along the linear path rather than a duration.
			// On arrival the model is hidden and Explosion runs.
			HOTween.To (_owner.transform, _throwSpeed, new TweenParms ().Prop ("position", new PlugVector3Path (_path, false, PathType.Linear)).SpeedBased ().OnComplete (() => {
				_owner._ModelObject.SetActive (false);
				Explosion ();
			}));
		}

		public override void Leave ()
		{
			base.Leave ();
			if (_groundEff != null) {
				SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect (_groundEff.GetHashCode ());
				_groundEff = null;
			}
		}

		protected void Explosion ()
		{
			// Damage buffs with no duration (total time 0 or less) are applied once on impact,
			// from a clone of the projectile's buffs, and only while the shooter is alive.
			List<BuffEvent> _buffEvents = GameUtil.CloneBuffList (_owner._Buffs);
			List<BuffEvent> _generateEvents = new List<BuffEvent> ();
			for (int i = 0; i < _buffEvents.Count; i++) {
				if (Buff.IsDamageBuff (_buffEvents [i]._BuffCode) && _buffEvents [i]._BuffTotalTime <= 0) {
					_generateEvents.Add (_buffEvents [i]);
				}
			}
			if (!CheckEnd()) {
				// Only the filtered instant damage buffs are distributed.
				SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs (_generateEvents);
			}
			_isExplosion = true;
		}

		public override void Update ()
		{
			// The first Update after the impact spawns the ground effect, and _startGroundDamage
			// keeps that from happening again.
			if (_isExplosion && !_startGroundDamage) {
				SpawnGroundEffect ();
			}

			if (_startGroundDamage) {
				// _curTick starts at 0, so the first tick fires at once. With a 3 s total and 1 s
				// tick, ticks land at about 0, 1 and 2 s, plus possibly one near 3 s depending on
				// frame timing.
				if (_curTick > 0.0F) {
					_curTick -= Time.deltaTime;
				}
				if (_curTick <= 0.0F) {
					_curTick = _attackTerm;
					// A synthetic Attack event sent to the projectile; this state's OnMessage
					// handles Attack by applying _damageBuffs.
					_owner.OnMessage (_owner, new AnimationEvent (string.Empty, AnimationEventType.Attack, 0));
				}

				// The end check uses _totalTime before this frame's subtraction, so the state ends
				// on the frame after the time drops to zero or below.
				if (_totalTime <= 0 || CheckEnd()) {
					_owner.ChangeState (ObjectState.CommonEnd);
				}

				_totalTime -= Time.deltaTime;
			}
		}

		void SpawnGroundEffect ()
		{
			_startGroundDamage = true;
			_groundEff = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect (_groundEffectPathKey, "AssetBundleCacheAutoDelete", _owner.transform.position);

			List<BuffEvent> _buffEvents = GameUtil.CloneBuffList (_owner._Buffs);

			_damageBuffs = new List<BuffEvent> ();
			for (int i = 0; i < _buffEvents.Count; i++) {
				// Only the first damage buff with a positive duration is kept, and its total and
				// tick times set the ground phase. If there is none, _damageBuffs stays empty and
				// the 2 s and 3 s defaults remain.
				if (Buff.IsDamageBuff (_buffEvents [i]._BuffCode) && _buffEvents [i]._BuffTotalTime > 0) {
					_damageBuffs.Add (_buffEvents [i]);
					_totalTime = _buffEvents [i]._BuffTotalTime;
					_attackTerm = _buffEvents [i]._BuffTickTime;
					break;
				}
			}

			_curTick = 0;
		}

		public override bool OnMessage (object sender, BaseEvent evt)
		{
			switch (evt._commonEventType) {
			case CommonEventType.AnimationEvent:
				AnimationEvent _event = evt as AnimationEvent;
				switch (_event._AniEventType) {
				case AnimationEventType.Attack:
					{
						if (!CheckEnd()) {
							SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs (_damageBuffs);
						}
						break;
					}
				}
				break;
			}
			// Returns false whether or not the Attack event was handled.
			return false;
		}
	}
	#endregion
}
