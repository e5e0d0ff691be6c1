/*
 * Ringring's global, idle and want-to-talk states only forward the owning NPC to the shared
 * village NPC state bases, with no behaviour changed.
 */
using UnityEngine;

public class RingringGlobalState : VillageNpcGlobalState
{
    public RingringGlobalState(VillageNpcBase owner) : base(owner)
    {
    }
}
public class RingringIdleState : VillageNpcIdleState
{
    public RingringIdleState(VillageNpcBase owner) : base(owner)
    {
    }
}
public class RingringWantToTalkState : VillageNpcWantToTalkState
{
    public RingringWantToTalkState(VillageNpcBase owner) : base(owner)
    {
    }
}
