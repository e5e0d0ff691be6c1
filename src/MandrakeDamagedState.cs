using UnityEngine;

//
// Mandrake Damaged State
//
public class MandrakeDamagedState : MonsterDamagedState
{	
	#region constructor
	
	// 상태 생성시 주인 객체 정보 셋팅
	public MandrakeDamagedState(MonsterRootBase owner) : base(owner)
	{}
	
	#endregion
}
