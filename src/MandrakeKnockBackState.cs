using UnityEngine;

//
// Mandrake knockBack State
//
public class MandrakeKnockBackState : MonsterKnockBackState
{	
	#region constructor
	
	// 상태 생성시 주인 객체 정보 셋팅
	public MandrakeKnockBackState(MonsterRootBase owner) : base(owner)
	{}
	
	#endregion
}
