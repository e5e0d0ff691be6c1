/*
 * Mic's global, idle and want-to-talk states pass their owning NPC to the shared village NPC bases
 * unchanged.
 */
using UnityEngine;

public class MicGlobalState : VillageNpcGlobalState
{
	public MicGlobalState(VillageNpcBase owner) : base(owner)
	{
	}
}
public class MicIdleState : VillageNpcIdleState
{
	public MicIdleState(VillageNpcBase owner) : base(owner)
	{
	}
}
public class MicWantToTalkState : VillageNpcWantToTalkState
{
	public MicWantToTalkState(VillageNpcBase owner) : base(owner)
	{
	}
}
