using UnityEngine;
using Constants;

/// <summary>
/// 유저가 조종하는 해머린 객체의 죽는 상태
/// </summary>
public class UserHammerlinDieState : UserPlayerDieState
{
	/// <summary>
	/// Same behavior as the base die state.
	/// </summary>
	public UserHammerlinDieState(Player owner)
		:base(owner)
	{
	}
}
