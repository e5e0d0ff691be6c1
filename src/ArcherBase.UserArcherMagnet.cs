using UnityEngine;


//********************************************************************************
// 틀-잡는공격 피격
//********************************************************************************
public class UserArcherMagnetState : UserPlayerMagnetState
{
	#region Constructor & Destructor
	//********************************************************************************
	// 생성자
	//********************************************************************************
	public UserArcherMagnetState(Player owner) : base(owner)
	{

	}
	#endregion //Constructor & Destructor

}
