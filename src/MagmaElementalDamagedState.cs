using UnityEngine;

/// <summary>
/// 마그마 엘리멘탈 경직 State
/// </summary>
public class MagmaElementalDamagedState : MonsterDamagedState
{
	/// <summary>
	/// Uses the shared damaged behaviour unchanged.
	/// </summary>
	public MagmaElementalDamagedState(MonsterRootBase owner) : base (owner)
	{
		
	}
}
