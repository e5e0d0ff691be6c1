using UnityEngine;
using Constants;

/// <summary>
/// 유저가 조종하는 해머린 객체의 승리하는 상태
/// </summary>
public class UserHammerlinEndGameState : UserPlayerEndGameState
{
	/// <summary>
	/// Same behavior as the base end-game state.
	/// </summary>
	public UserHammerlinEndGameState(Player owner)
		:base(owner)
	{
	}
}
