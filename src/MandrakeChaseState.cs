using UnityEngine;

//
// Mandrake Chase State
//
public class MandrakeChaseState : MonsterChaseState
{
	#region constructor
	
	// 상태 생성시 주인 객체 정보 셋팅
	public MandrakeChaseState(MonsterRootBase owner) : base(owner)
	{}
	
	#endregion
}
