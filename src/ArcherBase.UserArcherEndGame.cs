using UnityEngine;


//********************************************************************************
// 사용자 궁수에 대한 인게임내 승리효과를 위한 상태
//********************************************************************************
public class UserArcherEndGameState : UserPlayerEndGameState
{
	#region Constructor & Destructor
	//********************************************************************************
	// 생성자
	//********************************************************************************
	public UserArcherEndGameState(Player owner) : base(owner)
	{

	}
	#endregion //Constructor & Destructor

}
