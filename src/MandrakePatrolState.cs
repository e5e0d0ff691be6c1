using UnityEngine;

/**
 * Patrol State
**/
public class MandrakePatrolState : MonsterPatrolState
{	
	#region constructor
	
	// 상태 생성시 주인 객체 정보 셋팅
	public MandrakePatrolState(MonsterRootBase owner) : base(owner)
    {}
    
	#endregion

}
