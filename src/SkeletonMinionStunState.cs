using UnityEngine;

/// <summary>
/// Uses the base stun behaviour unchanged.
/// </summary>
public class SkeletonMinionStunState : MonsterStunState
{
	public SkeletonMinionStunState(MonsterRootBase owner)
		: base(owner)
	{

	}
}
