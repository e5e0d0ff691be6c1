using UnityEngine;
using Constants;

/// <summary>
/// 유저가 조종하는 해머린 객체의 1회성 거리 이동 상태
/// </summary>
public class UserHammerlinMoveToPositionState : UserPlayerMoveToPositionState
{
	/// <summary>
	/// Same behavior as the base move-to-position state.
	/// </summary>
	public UserHammerlinMoveToPositionState(Player owner)
		:base(owner)
	{
	}
}
