/*
 * Drives a spring trap through attack, attack-delay, ready-order and end states during party play.
 * Every state reaches the owner through the SpringTrap cast made in the base class and shares
 * IsPlayByOrder to decide whether to keep attacking or hand off to CommonReadyOrder. The attack
 * state waits out a start delay, plays atk01 on every spring, then moves on to the delay state or
 * ready-order. The delay state counts down a delay read from the data table before returning to
 * attack. The global state forces CommonEnd once the stage completes.
 */
using UnityEngine;

public class ObdeniaSpringTrapBaseState : State<object>
{
	#region Variables
	/// <summary>
	/// Cast with as, so this is null for owners that are not SpringTrap; only IsPlayByOrder checks
	/// for null.
	/// </summary>
	protected SpringTrap _owner = null;
	#endregion

	public ObdeniaSpringTrapBaseState(ObjectBase owner) { _owner = owner as SpringTrap; }

	/// <summary>
	/// Returns false only when the owner exists, the stage is unfinished and this client is net
	/// master; a null owner or a completed stage both yield true.
	/// </summary>
	public bool IsPlayByOrder()
	{
		if (_owner != null && !_owner.IsStageComplete() && SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster)
			return false;

		return true;
	}
}
public class ObdeniaSpringTrapGlobalState : ObdeniaSpringTrapBaseState
{

	#region Constructors
	public ObdeniaSpringTrapGlobalState(ObjectBase owner) : base(owner) { }
	#endregion

	#region SubClass Methods

	public override void Update()
	{
		if (_owner.IsStageComplete())
		{
			// Checking the current key stops CommonEnd from being re-entered on every frame after
			// completion.
			if (_owner._StateMachine._CurrentKey != Constants.ObjectState.CommonEnd)
				_owner.ChangeState(Constants.ObjectState.CommonEnd, true);
		}
	}
	#endregion
}

public class ObdeniaSpringTrapAttackState : ObdeniaSpringTrapBaseState
{
	#region Contants
	public enum State
	{
		Ready,
		Play
	}
	#endregion

	#region Variables
	protected State _state = State.Ready;

	/// <summary>
	/// Passed to PlayAnimation so the clip starts with this much time left; zero plays it from the
	/// start.
	/// </summary>
	protected float _remainTime = 0.0f;

	/// <summary>
	/// Leave resets _remainTime and _state but not this field, so only the first Ready phase waits
	/// 0.5 seconds.
	/// </summary>
	protected float _attackStartDelay = 0.5f;
	#endregion

	#region Constructors
	public ObdeniaSpringTrapAttackState(ObjectBase owner) : base(owner) { }
	#endregion

	#region SubClass Methods

	public override void SetActionValue(params object[] args)
	{
		// Only a float first argument is taken; other types keep the old value, and an empty args
		// array throws on args[0].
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
		if (_attackStartDelay > 0f)
		{
			_attackStartDelay -= Time.deltaTime;
		}

		// A separate check, not an else, so a delay already at or below zero starts Play in the
		// same frame.
		if (_attackStartDelay <= 0f)
		{
			_state = State.Play;
			_owner.PlayAnimation("atk01", 2.0f, WrapMode.Once, _remainTime);
			_owner._ObjectAudioController.PlaySound(454411);
		}
	}

	protected void UpdatePlay()
	{
		// IsAnimationPlaying is true while any spring still plays, so this waits for the last one.
		if (_owner.IsAnimationPlaying() == false)
		{
			if (IsPlayByOrder())
				_owner.ChangeState(Constants.ObjectState.CommonReadyOrder, true);
			else
				_owner.ChangeState(Constants.ObjectState.CommonAttackDelay, true);
		}
	}

	public override void Leave()
	{
		base.Leave();

		_remainTime = 0.0f;
		_state = State.Ready;
		// Clears the owner's attack counters and _IsUp for the next cycle.
		_owner.ResetAttack();
	}
	#endregion
}

public class ObdeniaSpringTrapAttackDelayState : ObdeniaSpringTrapBaseState
{
	#region Variables
	/// <summary>
	/// Null means the data-table delay has not been read yet; it is cached after the first Enter.
	/// </summary>
	protected float? _attackDelay = null;

	protected float _remainTime = 0.0f;
	#endregion

	#region Constructors
	public ObdeniaSpringTrapAttackDelayState(ObjectBase owner) : base(owner) { }
	#endregion

	#region SubClass Methods

	public override void SetActionValue(params object[] args)
	{
		if (args[0] is float)
		{
			_remainTime = (float)args[0];
		}
	}

	public override void Enter()
	{
		if (_attackDelay == null)
		{
			int trapCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "trap_skill1_code");
			_attackDelay = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(trapCode, "delay");
		}

		// A positive time from SetActionValue is kept; otherwise the full delay applies, e.g. a
		// delay of 2.0 gives 2.0.
		if (_remainTime <= 0.0f)
			_remainTime = (float)_attackDelay;
	}

	public override void Update()
	{
		// Not reset on leave, so it stays at or below zero and the next Enter reloads the full
		// delay.
		_remainTime -= Time.deltaTime;

		if (_remainTime <= 0.0f)
		{
			if (IsPlayByOrder())
				_owner.ChangeState(Constants.ObjectState.CommonReadyOrder, true);
			else
				_owner.ChangeState(Constants.ObjectState.CommonAttack, true);
		}
	}
	#endregion
}

public class ObdeniaSpringTrapEndGameState : ObdeniaSpringTrapBaseState
{
	#region Constructors
	public ObdeniaSpringTrapEndGameState(ObjectBase owner) : base(owner) { }
	#endregion

	#region SubClass Methods

	public override void Enter()
	{
		_owner.PlayAnimation("idle", 1.0f, WrapMode.Loop, 0.0f);
	}
	#endregion
}

public class ObdeniaSpringTrapReadyOrderState : ObdeniaSpringTrapBaseState
{
	#region Constructors
	public ObdeniaSpringTrapReadyOrderState(ObjectBase owner) : base(owner) { }
	#endregion

	#region SubClass Methods

	public override void Enter()
	{
		_owner.PlayAnimation("idle", 1.0f, WrapMode.Loop, 0.0f);
	}

	public override void Update()
	{
		// Leaves for CommonIdle once this client becomes net master while the stage is running.
		if (!IsPlayByOrder())
			_owner.ChangeState(Constants.ObjectState.CommonIdle, true);
	}
	#endregion
}

public class RootSpringTrap : MonoBehaviour
{
}

public class SpringTrapSound
{
    /// <summary>
    /// Built on the first GetSoundPaths call; every caller then shares the same array instance.
    /// </summary>
    private static int[] _soundPaths = null;

    static private void SetSounds()
    {
        if (_soundPaths == null)
        {
            _soundPaths = new int[]{ 454411 };
        }
    }

    static public int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}
