using UnityEngine;


//********************************************************************************
// 사용자 플레어 상태
//********************************************************************************
public class UserArcherLevelUpState : UserPlayerLevelUpState
{
	#region Constructor & Destructor
	//********************************************************************************
	// 생성자
	//********************************************************************************
	public UserArcherLevelUpState(Player owner) : base(owner)
	{

	}

	#endregion //Constructor & Destructor
}
