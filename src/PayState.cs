/*
 * Pay's global, idle and want-to-talk states forward their owning NPC to the shared village NPC
 * state bases unchanged.
 */
using UnityEngine;

public class PayGlobalState : VillageNpcGlobalState
{
    public PayGlobalState(VillageNpcBase owner) : base(owner)
    {
    }
}
public class PayIdleState : VillageNpcIdleState
{
    public PayIdleState(VillageNpcBase owner) : base(owner)
    {
    }
}
public class PayWantToTalkState : VillageNpcWantToTalkState
{
    public PayWantToTalkState(VillageNpcBase owner) : base(owner)
    {
    }
}
