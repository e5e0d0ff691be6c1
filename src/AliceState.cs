/*
 * Alice's global, idle and want-to-talk states only pass the owning NPC to the shared village NPC
 * state bases.
 */
using UnityEngine;

public class AliceGlobalState : VillageNpcGlobalState
{
	public AliceGlobalState(VillageNpcBase owner) : base(owner)
	{
	}
}
public class AliceIdleState : VillageNpcIdleState
{
	public AliceIdleState(VillageNpcBase owner) : base(owner)
	{
	}
}
public class AliceWantToTalkState : VillageNpcWantToTalkState
{
	public AliceWantToTalkState(VillageNpcBase owner) : base(owner)
	{
	}
}
