/*
 * Neris's global, idle and want-to-talk states forward the owning NPC to the shared village NPC
 * state bases unchanged.
 */
using UnityEngine;

public class NerisGlobalState : VillageNpcGlobalState
{
	public NerisGlobalState(VillageNpcBase owner) : base(owner)
	{
	}
}
public class NerisIdleState : VillageNpcIdleState
{
	public NerisIdleState(VillageNpcBase owner) : base(owner)
	{
	}
}
public class NerisWantToTalkState : VillageNpcWantToTalkState
{
	public NerisWantToTalkState(VillageNpcBase owner) : base(owner)
	{
	}
}
