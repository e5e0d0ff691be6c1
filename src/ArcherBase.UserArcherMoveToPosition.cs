using UnityEngine;


//********************************************************************************
// 사용자 플레어 상태 중 특정위치로 이동 상태
//********************************************************************************
public class UserArcherMoveToPositionState : UserPlayerMoveToPositionState
{
	#region Constructor & Destructor
	//********************************************************************************
	// 생성자
	//********************************************************************************
	public UserArcherMoveToPositionState(Player owner) : base(owner)
	{

	}

	#endregion //Constructor & Destructor

}
