using UnityEngine;

//
// Mandrake Die State
//
public class MandrakeDieState : MonsterDieState
{	
	#region constructor
	
	// 상태 생성시 주인 객체 정보 셋팅
	public MandrakeDieState(MonsterRootBase owner) : base(owner)
	{}
	
	#endregion
}
