/*
 * Defines the totem trap's states. The plain global state forces CommonEnd when the stage
 * completes. In the Obdenia states, only a net master whose stage is not complete cycles through
 * attacks on its own. Every other case, as reported by IsPlayByOrder, parks in CommonReadyOrder,
 * whose Update moves to attack as soon as IsPlayByOrder turns false. The attack state plays a clip
 * and answers animation events by spawning a particle or firing a projectile built from the trap's
 * buffs. When the clip ends it goes to delay or ready-order, and the delay state counts down and
 * then goes to attack or ready-order.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;

/* 베이스 State */
public class TotemTrapBaseState : State<object>
{
	protected TotemTrap _owner;

	public TotemTrapBaseState(ObjectBase owner)
	{
		_owner = owner as TotemTrap;
	}
}

/* 글로벌 State */
public class TotemTrapGlobalState : TotemTrapBaseState
{
	public TotemTrapGlobalState(ObjectBase owner)
		: base(owner)
	{
	}

	public override void Update()
	{
		if (_owner.IsStageComplete() == true && _owner._StateMachine._CurrentKey != Constants.ObjectState.CommonEnd)
		{
			_owner.ChangeState(Constants.ObjectState.CommonEnd);
		}
	}
}

/* 네플 전용 공식 State */

// 베이스
public class ObdeniaTotemTrapBaseState : State<object>
{
	protected TotemTrap _owner;

	public ObdeniaTotemTrapBaseState(ObjectBase owner)
	{
		_owner = owner as TotemTrap;
	}

	/// <summary>
	/// Returns false only when an owner exists, the stage is not complete and this client is net
	/// master. Any other case, including a null owner, returns true.
	/// </summary>
	public bool IsPlayByOrder()
	{
		if (_owner != null && _owner.IsStageComplete() == false && SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster == true)
		{
			return false;
		}

		return true;
	}
}

// 글로벌 State
public class ObdeniaTotemTrapGlobalState : ObdeniaTotemTrapBaseState
{
	public ObdeniaTotemTrapGlobalState(ObjectBase owner)
		: base(owner)
	{
	}

	public override void Update()
	{
		if (_owner.IsStageComplete() == true && _owner._StateMachine._CurrentKey != Constants.ObjectState.CommonEnd)
		{
			_owner.ChangeState(Constants.ObjectState.CommonEnd);
		}
	}
}

// Attack State
public class ObdeniaTotemTrapAttackState : ObdeniaTotemTrapBaseState
{
	protected float _remainTime = 0;
	protected Transform _socket = null;

	protected List<BuffEvent> _buffEvents = null;

	public ObdeniaTotemTrapAttackState(ObjectBase owner)
		: base(owner)
	{
	}

	public override void SetActionValue(params object[] args)
	{
		if (args[0] is float)
		{
			_remainTime = (float)args[0];
		}
	}

	public override void Enter()
	{
		// The buff list for the trap's "trap_skill1_code" skill is built on the first Enter and
		// reused, so every projectile fired by this state shares it.
		if (_buffEvents == null)
		{
			_buffEvents = GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(
				_owner._ObjectCode, "trap_skill1_code"), _owner, null);
		}

		_owner._AnimationController.Play("ani", WrapMode.Once, false);

		// A carried remaining time skips ahead in the clip. Example: a 2 s clip entered with 0.5 s
		// left starts at 1.5 s.
		if (_remainTime > 0)
		{
			_owner._AnimationController.SetCureentClipTime(_owner._AnimationController._CurClip.length - _remainTime);
		}
	}

	public override void Update()
	{
		if (_owner._AnimationController._IsPlaying == false)
		{
			if (IsPlayByOrder() == true)
			{
				_owner.ChangeState(Constants.ObjectState.CommonReadyOrder);
			}
			else
			{
				_owner.ChangeState(Constants.ObjectState.CommonAttackDelay);
			}
		}
	}

	public override void Leave()
	{
		base.Leave();

		_remainTime = 0;
		// A still-playing clip is rewound before stopping, so that a later Play starts from its
		// beginning.
		if (_owner._AnimationController._IsPlaying == true)
		{
			_owner._AnimationController._CurClip.time = 0;
		}

		_owner._AnimationController.Stop();
	}

	public override bool OnMessage(object sender, BaseEvent evt)
	{
		bool isProcessed = false;
		switch (evt._commonEventType)
		{
			// Any message of the AnimationEvent type counts as handled, even when the cast fails
			// or its event type is not matched, so the base handler never receives it.
			case CommonEventType.AnimationEvent:
				AnimationEvent animationEvent = evt as AnimationEvent;
				if (animationEvent != null)
				{
					switch (animationEvent._AniEventType)
					{
						case AnimationEventType.StartAni:
							SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(563702, "AssetBundleCacheAutoDelete", _owner.transform);
							break;

						case AnimationEventType.Attack:
							// The "socket" transform is searched for once and then cached;
							// projectiles spawn at its position.
							if (_socket == null)
							{
								_socket = GameUtil.FindTransformByName(_owner.transform, "socket");
							}

							Proj.ProjectileInfo projInfo = GameUtil.GetDefaultProjectileInfo(_owner, _buffEvents);
							Projectile proj = SingletonGameObjectBase<ObjectManager>.Instance
																					 .CreateProjectile(_owner._ProjEffectPathKey,
																									   "AssetBundleCacheAutoDelete",
																									   _socket.position, projInfo);

							// The sound plays only for a positive key; zero or a negative key
							// means the trap fires silently.
							if (0 < _owner._SoundPathKey)
							{
								SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(_owner._SoundPathKey);
							}

							// Turns the projectile to face along its move direction.
							proj.transform.LookAt(proj.transform.position + projInfo._MoveDirection);

							break;
						default:
							break;
					}
				}

				isProcessed = true;
				break;
			default:
				break;
		}

		if (isProcessed == true)
		{
			return isProcessed;
		}

		return base.OnMessage(sender, evt);
	}
}

// Attack Delay
public class ObdeniaTotemTrapAttackDelayState : ObdeniaTotemTrapBaseState
{
	protected float? _attackDelay = null;
	protected float _remainTime = 0;

	public ObdeniaTotemTrapAttackDelayState(ObjectBase owner)
		: base(owner)
	{
	}

	public override void SetActionValue(params object[] args)
	{
		if (args[0] is float)
		{
			_remainTime = (float)args[0];
		}
	}

	public override void Enter()
	{
		// The delay is read from the data table on the first Enter and cached for later entries.
		if (_attackDelay.HasValue == false)
		{
			int buffCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "trap_skill1_code");
			_attackDelay = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(buffCode, "delay");
		}

		// A positive time from SetActionValue carries over. Otherwise, since Update leaves the
		// value at or below zero, the full delay is used.
		if (_remainTime <= 0)
		{
			_remainTime = _attackDelay.Value;
		}
	}

	public override void Update()
	{
		_remainTime -= Time.deltaTime;
		if (_remainTime <= 0)
		{
			if (IsPlayByOrder() == true)
			{
				_owner.ChangeState(Constants.ObjectState.CommonReadyOrder);
			}
			else
			{
				_owner.ChangeState(Constants.ObjectState.CommonAttack);
			}
		}
	}
}

// EndGame
public class ObdeniaTotemTrapEndGameState : ObdeniaTotemTrapBaseState
{
	public ObdeniaTotemTrapEndGameState(ObjectBase owner)
		: base(owner)
	{
	}
}

// Order
public class ObdeniaTotemTrapReadyOrderState : ObdeniaTotemTrapBaseState
{
	public ObdeniaTotemTrapReadyOrderState(ObjectBase owner)
		: base(owner)
	{
	}

	/// <summary>
	/// Enter does nothing; the state only waits for IsPlayByOrder to turn false.
	/// </summary>
	public override void Enter()
	{
	}

	public override void Update()
	{
		if (IsPlayByOrder() == false)
		{
			_owner.ChangeState(Constants.ObjectState.CommonAttack);
		}
	}
}
