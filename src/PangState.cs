/*
 * Pang's global, idle and want-to-talk states pass their owning NPC to the shared village NPC
 * bases unchanged.
 */
using UnityEngine;

public class PangGlobalState : VillageNpcGlobalState
{
    public PangGlobalState(VillageNpcBase owner) : base(owner)
    {
    }
}
public class PangIdleState : VillageNpcIdleState
{
    public PangIdleState(VillageNpcBase owner) : base(owner)
    {
    }
}
public class PangWantToTalkState : VillageNpcWantToTalkState
{
    public PangWantToTalkState(VillageNpcBase owner) : base(owner)
    {
    }
}
