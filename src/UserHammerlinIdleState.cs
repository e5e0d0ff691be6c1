using UnityEngine;
using Constants;

/// <summary>
/// 세션에 복제되어 있는 해머린 객체의 대기 상태
/// </summary>
public class UserHammerlinIdleState : UserPlayerIdleState
{
	/// <summary>
	/// Same behavior as the base idle state.
	/// </summary>
	public UserHammerlinIdleState(Player owner)
		:base(owner)
	{
	}
}
