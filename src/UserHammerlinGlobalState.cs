using UnityEngine;
using Constants;

/// <summary>
/// 세션에 복제되어 있는 해머린 객체의 글로벌 상태
/// </summary>
public class UserHammerlinGlobalState : UserPlayerGlobalState
{
	/// <summary>
	/// Adds nothing to the base global state; it exists so the hammer hero has its own type.
	/// </summary>
	public UserHammerlinGlobalState(Player owner)
		:base(owner)
	{
	}
}
