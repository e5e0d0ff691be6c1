/*
 * Rhea's global, idle and want-to-talk states pass their owning NPC to the shared village NPC
 * bases unchanged.
 */
using UnityEngine;

public class RheaGlobalState : VillageNpcGlobalState
{
    public RheaGlobalState(VillageNpcBase owner) : base(owner)
    {
    }
}
public class RheaIdleState : VillageNpcIdleState
{
    public RheaIdleState(VillageNpcBase owner) : base(owner)
    {
    }
}
public class RheaWantToTalkState : VillageNpcWantToTalkState
{
    public RheaWantToTalkState(VillageNpcBase owner) : base(owner)
    {
    }
}
