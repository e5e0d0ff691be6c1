using UnityEngine;

//
// Mandrake MoveToPosition State
//
public class MandrakeMoveToPositionState : MonsterMoveToPositionState
{	
	#region constructor
	
	// 상태 생성시 주인 객체 정보 셋팅
	public MandrakeMoveToPositionState(MonsterRootBase owner) : base(owner)
	{}
	
	#endregion
}
