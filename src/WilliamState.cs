/*
 * William's global, idle and want-to-talk states forward their owning NPC to the shared village
 * NPC bases unchanged.
 */
using UnityEngine;

public class WilliamGlobalState : VillageNpcGlobalState
{
	public WilliamGlobalState(VillageNpcBase owner) : base(owner)
	{
	}
}
public class WilliamIdleState : VillageNpcIdleState
{
	public WilliamIdleState(VillageNpcBase owner) : base(owner)
	{
	}
}
public class WilliamWantToTalkState : VillageNpcWantToTalkState
{
	public WilliamWantToTalkState(VillageNpcBase owner) : base(owner)
	{
	}
}
