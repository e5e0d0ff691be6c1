using UnityEngine;
using Constants;

/// <summary>
/// 유저가 조종하는 해머린 객체의 스킬 상태
/// </summary>
public class UserHammerlinSkillActionState : UserPlayerSkillActionState
{
	/// <summary>
	/// Same behavior as the base skill action state.
	/// </summary>
	public UserHammerlinSkillActionState(Player owner)
		:base(owner)
	{
	}
}
