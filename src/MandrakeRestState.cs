using UnityEngine;

//
// Mandrake Rest State
//
public class MandrakeRestState : MonsterRestState
{	
	#region constructor
	
	// 상태 생성시 주인 객체 정보 셋팅
	public MandrakeRestState(MonsterRootBase owner) : base(owner)
	{}
	
	#endregion
}
