/*
 * Luna's global, idle and want-to-talk states forward the owning NPC to the shared village NPC
 * state bases unchanged.
 */
using UnityEngine;

public class LunaGlobalState : VillageNpcGlobalState
{
    public LunaGlobalState(VillageNpcBase owner) : base(owner)
    {
    }
}
public class LunaIdleState : VillageNpcIdleState
{
    public LunaIdleState(VillageNpcBase owner) : base(owner)
    {
    }
}
public class LunaWantToTalkState : VillageNpcWantToTalkState
{
    public LunaWantToTalkState(VillageNpcBase owner) : base(owner)
    {
    }
}
