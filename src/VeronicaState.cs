/*
 * Veronica's global, idle and want-to-talk states pass their owning NPC to the shared village NPC
 * state bases unchanged.
 */
using UnityEngine;

public class VeronicaGlobalState : VillageNpcGlobalState
{
    public VeronicaGlobalState(VillageNpcBase owner) : base(owner)
    {
    }
}
public class VeronicaIdleState : VillageNpcIdleState
{
    public VeronicaIdleState(VillageNpcBase owner) : base(owner)
    {
    }
}
public class VeronicaWantToTalkState : VillageNpcWantToTalkState
{
    public VeronicaWantToTalkState(VillageNpcBase owner) : base(owner)
    {
    }
}
