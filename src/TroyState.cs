/*
 * Troy's global, idle and want-to-talk states forward their owning NPC to the shared village NPC
 * bases unchanged.
 */
using UnityEngine;

public class TroyGlobalState : VillageNpcGlobalState
{
    public TroyGlobalState(VillageNpcBase owner) : base(owner)
    {
    }
}
public class TroyIdleState : VillageNpcIdleState
{
    public TroyIdleState(VillageNpcBase owner) : base(owner)
    {
    }
}
public class TroyWantToTalkState : VillageNpcWantToTalkState
{
    public TroyWantToTalkState(VillageNpcBase owner) : base(owner)
    {
    }
}
