using UnityEngine;


//********************************************************************************
// 틀-궁수용 인게임 사용자 플레이어 죽음 상태 클래스
//********************************************************************************
public class UserArcherDieState : UserPlayerDieState
{
	#region Constructor & Destructor
	//********************************************************************************
	// 생성자
	//********************************************************************************
	public UserArcherDieState(Player owner) : base(owner)
	{

	}
	#endregion //Constructor & Destructor

}
