/*
 * Defines the spring trap's states, and each one holds its owner cast to SpringTrap. The global
 * state forces CommonEnd once the stage is complete. The attack state waits out a short start
 * delay, plays the attack animation and a sound, and then moves to CommonAttackDelay when the
 * animation stops. The delay state counts down a delay read from the data table and then returns
 * to CommonAttack. Both the attack and delay states accept a float remaining time through
 * SetActionValue.
 */
using UnityEngine;
using OBTARIX;

public class SpringTrapBaseState : State<object>
{
	protected SpringTrap _owner;

	public SpringTrapBaseState(ObjectBase owner)
	{
		_owner = owner as SpringTrap;
	}
}

public class SpringTrapGlobalState : SpringTrapBaseState
{
	public SpringTrapGlobalState(ObjectBase owner)
		: base(owner)
	{
	}

	public override void Update()
	{
		// The current-key check keeps a trap already in CommonEnd from requesting it again on
		// every frame.
		if (_owner.IsStageComplete() == true && _owner._StateMachine._CurrentKey != Constants.ObjectState.CommonEnd)
		{
			_owner.ChangeState(Constants.ObjectState.CommonEnd);
		}
	}
}

public class SpringTrapAttackState : SpringTrapBaseState
{
	public enum State
	{
		Ready,
		Play
	}

	protected State _state;

	protected float _remainTime = 0;
	protected float _attackStartDelay = 0.5f;

	public SpringTrapAttackState(ObjectBase owner)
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
		_state = State.Ready;
	}

	public override void Update()
	{
		switch (_state)
		{
			case State.Ready:
				UpdateReady();
				break;
			case State.Play:
				UpdatePlay();
				break;
		}
	}

	protected void UpdateReady()
	{
		// The countdown is kept across entries, because neither Enter nor Leave restores it. Only
		// the first entry waits 0.5 s; on later entries Ready turns to Play on the first Update.
		if (0 < _attackStartDelay)
		{
			_attackStartDelay -= Time.deltaTime;
		}

		if (_attackStartDelay <= 0)
		{
			_state = State.Play;
			_owner.PlayAnimation("atk01", 2.0f, WrapMode.Once, _remainTime);

			_owner._ObjectAudioController.PlaySound(454411, 1f);
		}
	}

	protected void UpdatePlay()
	{
		if (_owner.IsAnimationPlaying() == false)
		{
			_owner.ChangeState(Constants.ObjectState.CommonAttackDelay);
		}
	}

	public override void Leave()
	{
		base.Leave();

		_remainTime = 0;
		_state = State.Ready;
		// Leave clears the carried remaining time, so the next entry starts without it unless
		// SetActionValue supplies one again.
		_owner.ResetAttack();
	}
}

public class SpringTrapAttackDelayState : SpringTrapBaseState
{
	protected float? _attackDelay = null;
	protected float _remainTime = 0;

	public SpringTrapAttackDelayState(ObjectBase owner)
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
		// The delay is looked up once, as the "delay" value of the skill code held in the trap's
		// "trap_skill1_code" column, and is then cached for later entries.
		if (_attackDelay.HasValue == false)
		{
			int buffCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "trap_skill1_code");
			_attackDelay = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(buffCode, "delay");
		}

		// A positive time given through SetActionValue is kept. Update always leaves the value at
		// or below zero, so entries without one fall back to the full delay.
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
			_owner.ChangeState(Constants.ObjectState.CommonAttack);
		}
	}
}

public class SpringTrapEndGameState : SpringTrapBaseState
{
	public SpringTrapEndGameState(ObjectBase owner)
		: base(owner)
	{
	}

	public override void Enter()
	{
		_owner.PlayAnimation("idle", 1f, WrapMode.Loop, 0);
	}
}
