/*
 * Kyle's global, idle and want-to-talk states forward the owning NPC to the shared village NPC
 * bases unchanged.
 */
using UnityEngine;

public class KyleGlobalState : VillageNpcGlobalState
{
	public KyleGlobalState(VillageNpcBase owner) : base(owner)
	{
	}
}
public class KyleIdleState : VillageNpcIdleState
{
	public KyleIdleState(VillageNpcBase owner) : base(owner)
	{
	}
}
public class KyleWantToTalkState : VillageNpcWantToTalkState
{
	public KyleWantToTalkState(VillageNpcBase owner) : base(owner)
	{
	}
}
