using UnityEngine;


//********************************************************************************
// 사용자 플레어 상태 중 Global 상태
//********************************************************************************
public class UserArcherGlobalState : UserPlayerGlobalState
{
	#region Constructor & Destructor
	//********************************************************************************
	// 생성자
	//********************************************************************************
	public UserArcherGlobalState(Player owner) : base(owner)
	{

	}

	#endregion //Constructor & Destructor

}
