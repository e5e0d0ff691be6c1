using UnityEngine;

//
// MandrakeNextActionThink State
//
public class MandrakeNextActionThinkState : MonsterNextActionThinkState
{	
	#region constructor
	
	// 상태 생성시 주인 객체 정보 셋팅
	public MandrakeNextActionThinkState(MonsterRootBase owner) : base(owner)
	{}
	
	#endregion

}
