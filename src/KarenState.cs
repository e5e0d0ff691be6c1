/*
 * Karen's global, idle and want-to-talk states pass the owning NPC to the shared village NPC bases
 * without changes.
 */
using UnityEngine;

public class KarenGlobalState : VillageNpcGlobalState
{
	public KarenGlobalState(VillageNpcBase owner) : base(owner)
	{
	}
}
public class KarenIdleState : VillageNpcIdleState
{
	public KarenIdleState(VillageNpcBase owner) : base(owner)
	{
	}
}
public class KarenWantToTalkState : VillageNpcWantToTalkState
{
	public KarenWantToTalkState(VillageNpcBase owner) : base(owner)
	{
	}
}
