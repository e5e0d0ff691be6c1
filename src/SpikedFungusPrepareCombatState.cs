using UnityEngine;

/// <summary> 스파이크 피칸 전투준비 상태
/// </summary>
public class SpikedFungusPrepareCombatState : MonsterPrepareCombatState
{
	/// <summary>
	/// Adds nothing to the base combat-preparation behaviour.
	/// </summary>
	public SpikedFungusPrepareCombatState(MonsterRootBase owner)
	:base(owner)
	{
		
	}	
}
