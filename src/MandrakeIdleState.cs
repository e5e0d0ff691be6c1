using UnityEngine;

/**
 * IdleState
**/
public class MandrakeIdleState : MonsterIdleState
{
	#region constructor
	
	// 상태 생성시 주인 객체 정보 셋팅
	public MandrakeIdleState(MonsterRootBase owner) : base(owner)
	{}
	
	#endregion
}
