/*
 * Jackson's global, idle and want-to-talk states forward their owning NPC to the shared village
 * NPC state bases unchanged.
 */
using UnityEngine;

public class JacksonGlobalState : VillageNpcGlobalState
{
	public JacksonGlobalState(VillageNpcBase owner) : base(owner)
	{
	}
}
public class JacksonIdleState : VillageNpcIdleState
{
	public JacksonIdleState(VillageNpcBase owner) : base(owner)
	{
	}
}
public class JacksonWantToTalkState : VillageNpcWantToTalkState
{
	public JacksonWantToTalkState(VillageNpcBase owner) : base(owner)
	{
	}
}
