using UnityEngine;





/// <summary> 스파이크 피칸 한가함 상태 
/// </summary>
public class SpikedFungusIdleState : MonsterIdleState
{			
	/// <summary>
	/// Adds nothing to the base idle behaviour.
	/// </summary>
	public SpikedFungusIdleState(MonsterRootBase owner)
	:base(owner)
	{
	}	
}
