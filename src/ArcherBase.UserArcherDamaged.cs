using UnityEngine;


//********************************************************************************
// 틀-궁수용 인게임 사용자 플레이어 피격 상태 클래스
//********************************************************************************
public class UserArcherDamagedState : UserPlayerDamagedState
{
	#region Constructor & Destructor
	//********************************************************************************
	// 생성자
	//********************************************************************************
	public UserArcherDamagedState(Player owner) : base(owner)
	{

	}
	#endregion //Constructor & Destructor

}
