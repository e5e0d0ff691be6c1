using UnityEngine;

/// <summary>
/// 드라곤트 로드 몬스터, 글로벌 상태
/// </summary>
public class DragonuteLordGlobalState : MonsterGlobalState
{
	#region INIT
	/// <summary>
	/// Adds nothing; the lord's global state behaves like the base monster global state.
	/// </summary>
	public DragonuteLordGlobalState(MonsterRootBase owner) : base(owner)
	{ }
	#endregion
}
