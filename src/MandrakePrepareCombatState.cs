using UnityEngine;

/**
 * PrepareCombat State
**/
public class MandrakePrepareCombatState : MonsterPrepareCombatState
{	
	#region constructor
	
	// 상태 생성시 주인 객체 정보 셋팅
	public MandrakePrepareCombatState(MonsterRootBase owner) : base(owner)
    {}
    
	#endregion

}
