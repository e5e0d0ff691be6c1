using UnityEngine;

/// <summary>
/// 드라곤트 로드 몬스터, 공격 딜레이
/// </summary>
public class DragonuteLordAttackDelayState : MonsterAttackDelayState
{
	#region INIT
	/// <summary>
	/// Adds nothing; attack delay comes from the base state.
	/// </summary>
	public DragonuteLordAttackDelayState(MonsterRootBase owner) : base(owner)
	{ }
	#endregion
}
