using UnityEngine;


//********************************************************************************
// 사용자 플레어 상태
//********************************************************************************
public class UserArcherSkillActionState : UserPlayerSkillActionState
{
	#region Constructor & Destructor
	//********************************************************************************
	// 생성자
	//********************************************************************************
	public UserArcherSkillActionState(Player owner) : base(owner)
	{

	}

	#endregion //Constructor & Destructor

}
