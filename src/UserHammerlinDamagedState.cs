using UnityEngine;
using Constants;

/// <summary>
/// 유저가 조종하는 해머린 객체의 피격 상태
/// </summary>
public class UserHammerlinDamagedState : UserPlayerDamagedState
{
	/// <summary>
	/// Same behavior as the base damaged state.
	/// </summary>
	public UserHammerlinDamagedState(Player owner)
		:base(owner)
	{
		
	}
}
