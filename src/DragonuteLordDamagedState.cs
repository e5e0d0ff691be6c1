using UnityEngine;

/// <summary>
/// 피격대상 몬스터 상태, 피격
/// </summary>
public class DragonuteLordDamagedState : MonsterDamagedState
{
	#region INIT
	/// <summary>
	/// Adds nothing; damage reaction comes from the base state.
	/// </summary>
	public DragonuteLordDamagedState(MonsterRootBase owner) : base(owner)
	{ }
	#endregion
}
