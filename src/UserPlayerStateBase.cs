using UnityEngine;

/// <summary>
/// Shared base for the states of the player the user controls.
/// </summary>
public class UserPlayerStateBase : State<object>
{
	protected Player _owner;

	public UserPlayerStateBase(Player owner)
	{
		_owner = owner;
	}

	/// <summary>
	/// Back to standing: the auto-battle idle while auto play is on, the manual idle otherwise.
	/// </summary>
	protected void ChangeIdleState()
	{
		if (_owner.IsHero() && SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto)
		{
			_owner.ChangeState(Constants.ObjectState.AutoPlayerIdle, true);
		}
		else
		{
			_owner.ChangeState(Constants.ObjectState.ActorIdle, true);
		}
	}
}
