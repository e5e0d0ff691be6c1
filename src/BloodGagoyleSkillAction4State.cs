/*
 * Runs BloodGagoyle's fourth skill. A casting effect is attached when the skill animation starts
 * and removed when the state is left. On the animation's Attack event, three projectiles are fired
 * in a fan: one straight ahead, one angled left and one angled right. Each projectile gets its own
 * state machine with a ready state, a TwistMoveState that tweens it along a two-point linear path,
 * and a finish state. While flying, TwistMoveState hands out the projectile's buffs every 0.03
 * seconds until a target is hit, and it switches to the end state once the tween completes.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Global;
using Constants;

public class BloodGagoyleSkillAction4State : MonsterSkillStateBase
{
	/// <summary>
	/// Created in StartSkillAnimation and released in Leave, so it lasts only while this state is
	/// active.
	/// </summary>
	protected SimpleEffect _castingEffect;

	public BloodGagoyleSkillAction4State(MonsterRootBase owner) : base(owner)
	{
	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(4);
	}

	public override void Enter()
	{
		base.Enter();
	}

	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();

		_castingEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("atk01_casting"), "AssetBundleCacheAutoDelete", _owner.transform);
	}

	public override void Leave()
	{
		base.Leave();

		// Null if Leave runs before StartSkillAnimation. The field is cleared after deletion so a
		// second Leave does nothing.
		if(_castingEffect != null)
		{
			// EffectManager identifies the effect by its GetHashCode value.
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_castingEffect.GetHashCode(), 0f);
			_castingEffect = null;
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool _ret = false;
		switch( evt._commonEventType )
		{
		case CommonEventType.AnimationEvent:
		{
			AnimationEvent _aniEvt = evt as AnimationEvent;
			switch( _aniEvt._AniEventType )
			{
			case AnimationEventType.Attack:
				// Each pass builds one projectile. Both ends of each path are set before the
				// projectile is created.
				for(int i = 0; i < 3; i++)
				{
					Proj.ProjectileInfo _info = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);
					Vector3[] _path = new Vector3[2];
					_path[0] = _owner.transform.position + _info._MoveDirection * 0.01f;

					if(i == 0)
					{
						// Pass 0 ends 0.11 straight ahead of its start.
						_path[1] = _path[0] + _owner.transform.forward * 0.11f;
					}
					else if(i == 1)
					{
						Vector3 _right = _owner.transform.right;
						_path[0] = _owner.transform.position + _info._MoveDirection * 0.01f + _right * -0.01f;
						// Pass 1 starts 0.01 to the left and ends 0.11 forward and 0.1 left, about
						// 42 degrees off forward (atan(0.1/0.11)). Pass 2 mirrors this to the
						// right.
						_path[1] = _path[0] + _owner.transform.forward * 0.11f + _right * -0.1f;
					}
					else
					{
						Vector3 _right = _owner.transform.right;
						_path[0] = _owner.transform.position + _info._MoveDirection * 0.01f + _right * 0.01f;
						_path[1] = _path[0] + _owner.transform.forward * 0.11f + _right * 0.1f;
					}

					// Speed comes from the skill named in the owner's monster_skill1_code column,
					// and proj_spd is scaled by 0.01; for example, 50 becomes 0.5.
					int _skillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill1_code");
					float _speed = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_skillCode, "proj_spd") * 0.01f;

					// A new machine and new states are made for every projectile, because the
					// states hold per-projectile data such as the path.
					StateMachine<Constants.ObjectState, object> _stateMachine = new StateMachine<Constants.ObjectState, object>();

					ProjectileReadyState _readyState = new ProjectileReadyState();
					_readyState.SetActionValue(0f);

					TwistMoveState _moveState = new TwistMoveState();
					_moveState.SetActionValue(_path, _owner._Scale, _speed);

					_stateMachine.AddState(Constants.ObjectState.CommonStart, _readyState);
					_stateMachine.AddState(Constants.ObjectState.CommonMove, _moveState);
					_stateMachine.AddState(Constants.ObjectState.CommonEnd, new ProjectileFinishState());

					// The projectile spawns at the start of its own path.
					SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("atk01_twist"), "AssetBundleCacheAutoDelete", _path[0], _info, _stateMachine, null, true, 0);
				}
				_ret = true;
				break;
			}
		} break;
		}

		// Events that are not handled here fall through to the base state.
		return _ret ? true : base.OnMessage(senderObj, evt);
	}

	public class TwistMoveState : BaseProjectileState
	{
		protected Vector3[] _path;
		protected float _scale;
		protected float _moveSpeed;
		/// <summary>
		/// Set by the tween's OnComplete. Once it is true, buff distribution stops and the
		/// projectile waits to end.
		/// </summary>
		private bool _checkDestroy;
		/// <summary>
		/// Starts at 0, so the first distribution happens on the first Update.
		/// </summary>
		protected float _attackDelay;
		protected UnityEngine.Animation _animation;
		/// <summary>
		/// Seconds between buff distributions while the projectile is flying.
		/// </summary>
		protected float _Delay = 0.03f;
		/// <summary>
		/// Cleared after the first successful hit, so each projectile affects targets in at most
		/// one distribution.
		/// </summary>
		private bool _attackable = true;

		public TwistMoveState()
		{
		}

		public TwistMoveState(Projectile owner) : base(owner)
		{
		}

		/// <summary>
		/// Arguments must come in the order path, scale, speed. An argument of the wrong type
		/// leaves its field unchanged, and passing fewer than three arguments throws
		/// IndexOutOfRangeException.
		/// </summary>
		public override void SetActionValue(params object[] args)
		{
			if(args[0] is Vector3[])
				_path = (Vector3[])args[0];

			if(args[1] is float)
				_scale = (float)args[1];

			if(args[2] is float)
				_moveSpeed = (float)args[2];
		}

		public override void Enter()
		{
			base.Enter();

			Transform _child = _owner.transform.GetChild(0);
			if(_child != null)
			{
				// SpeedBased makes _moveSpeed a speed instead of a duration, so the travel time
				// grows with path length.
				HOTween.To(_owner.transform, _moveSpeed, new TweenParms()
					.Prop("position", new PlugVector3Path(_path, false, PathType.Linear))
					.SpeedBased()
					.OnComplete(() => { _checkDestroy = true; }));
			}
		}

		public override void Update()
		{
			if(_checkDestroy)
			{
				// _animation is not assigned here, so when it is null the projectile ends right
				// after the tween finishes.
				if(_animation == null || _animation.isPlaying == false)
				{
					_owner.ChangeState(Constants.ObjectState.CommonEnd, true);
					// Cleared so the end state is requested only once.
					_checkDestroy = false;
				}
			}
			else
			{
				if(_attackable == false)
					return;

				// For example, with 0.03 s between distributions and 60 fps frames (about 0.0167
				// s), a distribution happens roughly every second frame.
				_attackDelay -= Time.deltaTime;
				if(_attackDelay <= 0f)
				{
					_attackDelay = _Delay;
					Attack();
				}
			}
		}

		private void Attack()
		{
			List<BuffEvent> _buffs = GameUtil.CloneBuffList(_owner._Buffs);
			List<ObjectBase> _targets = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(_buffs, null, null);
			// Any nonzero hit count ends this projectile's attacks for the rest of its flight.
			if(0 < _targets.Count)
				_attackable = false;
		}
	}
}
