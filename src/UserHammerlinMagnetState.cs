using UnityEngine;
using Constants;

/// <summary>
/// 유저가 조종하는 해머린 객체의 끌려오기 상태
/// </summary>
public class UserHammerlinMagnetState : UserPlayerMagnetState
{
	/// <summary>
	/// Same behavior as the base magnet state.
	/// </summary>
	public UserHammerlinMagnetState(Player owner)
		:base(owner)
	{
	}
}
