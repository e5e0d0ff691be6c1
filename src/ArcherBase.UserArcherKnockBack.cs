/*
 * Archer knock-back state. Its constructor only sets the inherited fields _checkPointRatio to 0.59
 * and _totalPlayTime to 1.1025; the behaviour comes from UserPlayerKnockBackState.
 */
using UnityEngine;


//********************************************************************************
// 틀-잡는공격 피격
//********************************************************************************
public class UserArcherKnockBackState : UserPlayerKnockBackState
{
	#region Constructor & Destructor
	//********************************************************************************
	// 생성자
	//********************************************************************************
	public UserArcherKnockBackState(Player owner) : base(owner)
	{
		_checkPointRatio = 0.59f;
		_totalPlayTime = 1.1025f;

	}
	#endregion //Constructor & Destructor

}
