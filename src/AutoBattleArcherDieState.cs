/*
 * Auto-battle death state for the archer. The constructor only forwards the owner, so all
 * behaviour comes from AutoBattlePlayerDieState.
 */
using UnityEngine;

public class AutoBattleArcherDieState : AutoBattlePlayerDieState
{
	#region Constructor & Destructor
	//********************************************************************************
	// 생성자
	//********************************************************************************
	public AutoBattleArcherDieState(Player owner) : base(owner)
	{

	}

	#endregion //Constructor & Destructor

}
