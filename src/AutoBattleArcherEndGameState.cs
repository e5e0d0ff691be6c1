using UnityEngine;

//자동전투 궁수 승리포즈 상태
public class AutoBattleArcherEndGameState : AutoBattlePlayerEndGameState
{
	#region Constructor & Destructor
	//********************************************************************************
	// 생성자
	//********************************************************************************
	public AutoBattleArcherEndGameState(Player owner) : base(owner)
	{

	}
	#endregion //Constructor & Destructor

}
