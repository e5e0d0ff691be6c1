using UnityEngine;
using Constants;

/// <summary>
/// 세션에 복제되어 있는 해머린 객체의 레벨업 상태
/// </summary>
public class UserHammerlinLevelUpState : UserPlayerLevelUpState
{
	/// <summary>
	/// Same behavior as the base level-up state.
	/// </summary>
	public UserHammerlinLevelUpState(Player owner)
		:base(owner)
	{
	}
}
