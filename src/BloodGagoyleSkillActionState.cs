/*
 * Drives skill 1: starting its animation shows a casting effect, and each Attack animation event
 * fires a projectile whose motion is the nested TwistMoveState. The projectile gets a state
 * machine of ready, move and finish states. It also gets a short two-point path in front of the
 * monster and a speed read from the data table for the monster's first skill. While moving, it
 * retries its buff distribution every 0.03 seconds until it reaches an object, and it ends once
 * the path tween completes.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class BloodGagoyleSkillActionState : MonsterSkillStateBase
{
	protected SimpleEffect _castingEffect;

	public BloodGagoyleSkillActionState(MonsterRootBase owner) : base(owner)
	{
	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(1);
	}

	public override void Enter()
	{
		base.Enter();
	}

	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();

		_castingEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
			_owner.GetEffectPathKey("atk01_casting"), "AssetBundleCacheAutoDelete", _owner.transform);
	}

	public override void Leave()
	{
		base.Leave();

		if (_castingEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_castingEffect.GetHashCode());
			_castingEffect = null;
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool retValue = false;
		switch (evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				{
					AnimationEvent aniEvent = evt as AnimationEvent;
					switch (aniEvent._AniEventType)
					{
						case AnimationEventType.Attack:
							{
								Proj.ProjectileInfo projInfo = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);

								Vector3[] path = new Vector3[2];
								// The path starts 0.01 units along the projectile direction and
								// ends 0.11 units further along the monster's forward. At the
								// origin, facing +z with direction +z, that is (0,0,0.01) to
								// (0,0,0.12).
								path[0] = _owner.transform.position + (projInfo._MoveDirection * 0.01f);
								path[1] = path[0] + _owner.transform.forward * 0.11f;

								int monsterSkillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill1_code");
								// The table value is scaled by 0.01, so a stored 500 becomes a
								// speed of 5.
								float projSpeed = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(monsterSkillCode, "proj_spd") * 0.01f;

								StateMachine<Constants.ObjectState, object> projState = new StateMachine<Constants.ObjectState, object>();
								ProjectileReadyState projReadyState = new ProjectileReadyState();
								projReadyState.SetActionValue(0.0f);

								TwistMoveState projMoveState = new TwistMoveState();
								// The argument order of path, scale and speed matches the index
								// checks in TwistMoveState.SetActionValue.
								projMoveState.SetActionValue(path, _owner._Scale, projSpeed);

								projState.AddState(Constants.ObjectState.CommonStart, projReadyState);
								projState.AddState(Constants.ObjectState.CommonMove, projMoveState);
								projState.AddState(Constants.ObjectState.CommonEnd, new ProjectileFinishState());

								SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(
									_owner.GetEffectPathKey("atk01_twist"), "AssetBundleCacheAutoDelete", path[0], projInfo, projState);

								retValue = true;
							}
							break;
					}
				}
				break;
		}

		return retValue == true ? true : base.OnMessage(senderObj, evt);
	}

	/// <summary>
	/// Moves the projectile along its path with a HOTween tween and keeps applying its buffs until
	/// they reach an object.
	/// </summary>
	public class TwistMoveState : BaseProjectileState
	{
		protected Vector3[] _path;
		protected float _scale;
		protected float _moveSpeed;
		private bool _checkDestroy;

		protected float _attackDelay;
		/// <summary>
		/// Seconds between hit attempts. _attackDelay starts at 0, so the first attempt comes on
		/// the first Update.
		/// </summary>
		protected float _Delay = 0.03f;

		protected Animation _animation;

		private bool _attackable = true;

		public TwistMoveState() : base()
		{
		}
		public TwistMoveState(Projectile owner)
			: base(owner)
		{
		}

		/// <summary>
		/// Needs at least three arguments. Each is type checked, and one of the wrong type leaves
		/// its field at the default.
		/// </summary>
		public override void SetActionValue(params object[] args)
		{
			if (args[0] is Vector3[])
			{
				_path = (Vector3[])args[0];
			}
			if (args[1] is float)
			{
				_scale = (float)args[1];
			}
			if (args[2] is float)
			{
				_moveSpeed = (float)args[2];
			}
		}

		public override void Enter()
		{
			base.Enter();

			Transform trans = _owner.transform.GetChild(0);
			if (trans != null)
			{
				// SpeedBased makes HOTween read _moveSpeed as units per second rather than as a
				// duration. When the path ends, OnComplete flags the projectile to finish.
				HOTween.To(_owner.transform, _moveSpeed, new TweenParms().Prop("position", new Holoville.HOTween.Plugins.PlugVector3Path(_path, false, PathType.Linear)).SpeedBased().OnComplete(() =>
				{
					_checkDestroy = true;
				}));
			}
		}

		public override void Update()
		{
			if (_checkDestroy == true)
			{
				// Finishes once no animation is assigned or the assigned one has stopped playing.
				if (_animation != null && _animation.isPlaying == false || _animation == null)
				{
					_owner.ChangeState(Constants.ObjectState.CommonEnd);
					_checkDestroy = false;
				}
			}
			else
			{
				// After a hit, the projectile stops attacking but keeps flying until the tween
				// completes.
				if (!_attackable)
					return;

				_attackDelay -= Time.deltaTime;

				if (_attackDelay <= 0.0f)
				{
					_attackDelay = _Delay;
					Attack();
				}
			}
		}

		private void Attack()
		{
			List<BuffEvent> buffClone = GameUtil.CloneBuffList(_owner._Buffs);
			List<ObjectBase> attackedObjects = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffClone);

			// Reaching any object turns off further attempts, so one projectile delivers at most
			// one round of buffs.
			if (attackedObjects.Count > 0)
			{
				_attackable = false;
			}
		}
	}
}
