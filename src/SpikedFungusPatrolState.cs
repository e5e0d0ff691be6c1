using UnityEngine;

/// <summary> 스파이크 피칸 배회 상태 
/// </summary>
public class SpikedFungusPatrolState : MonsterPatrolState
{	
	/// <summary>
	/// Adds nothing to the base patrol behaviour.
	/// </summary>
	public SpikedFungusPatrolState(MonsterRootBase owner)
	:base(owner)
	{
	}	
}
