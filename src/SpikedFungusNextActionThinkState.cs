using UnityEngine;

/// <summary> 스파이크 피칸 다음 패턴 생각하기
/// </summary>
public class SpikedFungusNextActionThinkState : MonsterNextActionThinkState
{	
	/// <summary>
	/// Adds nothing to the base next-action logic.
	/// </summary>
	public SpikedFungusNextActionThinkState(MonsterRootBase owner)
	:base(owner)
	{
	}
}
