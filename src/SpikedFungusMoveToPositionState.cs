using UnityEngine;

/// <summary> 스파이크 피칸 목표위치 이동
/// </summary>
public class SpikedFungusMoveToPositionState : MonsterMoveToPositionState
{
	/// <summary>
	/// Adds nothing to the base move-to-position behaviour.
	/// </summary>
	public SpikedFungusMoveToPositionState(MonsterRootBase owner)
	: base(owner)
	{
	}	
}
