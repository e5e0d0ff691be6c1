using UnityEngine;
using Constants;

/// <summary>
/// 유저가 조종하는 해머린 객체의 달리기 상태
/// </summary>
public class UserHammerlinRunState : UserPlayerRunState
{
	/// <summary>
	/// Same behavior as the base run state.
	/// </summary>
	public UserHammerlinRunState(Player owner)
		:base(owner)
	{
	}
}
