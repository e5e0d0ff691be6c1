using UnityEngine;

/// <summary>
/// 드라곤트 로드 몬스터, 대기 상태
/// </summary>
public class DragonuteLordIdleState : MonsterIdleState
{
	#region INIT
	/// <summary>
	/// Adds nothing; idle behaviour comes from the base idle state.
	/// </summary>
	public DragonuteLordIdleState(MonsterRootBase owner) : base(owner)
	{ }
	#endregion
}
