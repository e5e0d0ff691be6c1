using UnityEngine;

//
// Mandrake ReturnToSpawnPos State
//
public class MandrakeReturnToSpawnPosState : MonsterReturnToSpawnPosState
{	
	#region constructor
	
	// 상태 생성시 주인 객체 정보 셋팅
	public MandrakeReturnToSpawnPosState(MonsterRootBase owner) : base(owner)
	{}
	
	#endregion
}
