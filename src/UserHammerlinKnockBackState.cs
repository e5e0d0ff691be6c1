using UnityEngine;
using Constants;

/// <summary>
/// 해머린 붕 떳다가 떨어지는 시간 외 
/// </summary>

	
public class UserHammerlinKnockBackState : UserPlayerKnockBackState
{
	public UserHammerlinKnockBackState(Player owner)
		:base(owner)
	{
		// Fraction of the 1.125 s knockback at the check point, about 0.639 s.
		_checkPointRatio = 0.568f;
		_totalPlayTime = 1.125f;
	}

}
