using UnityEngine;

//
// Mandrake Stun State
//
public class MandrakeStunState : MonsterStunState
{	
	#region constructor
	
	// 상태 생성시 주인 객체 정보 셋팅
	public MandrakeStunState(MonsterRootBase owner) : base(owner)
	{}
	
	#endregion
}
