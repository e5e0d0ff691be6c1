using UnityEngine;
using Constants;

/// <summary>
/// 유저가 조종하는 해머린 객체의 후딜 상태
/// </summary>
public class UserHammerlinAttackDelayState : UserPlayerAttackDelayState
{
	/// <summary>
	/// Same behavior as the base attack delay state.
	/// </summary>
	public UserHammerlinAttackDelayState(Player owner)
		:base(owner)
	{
	}
}
