/*
 * Gregory's global, idle and want-to-talk states each forward their owning NPC to the matching
 * shared village NPC state, with no changed behaviour.
 */
using UnityEngine;

//Global
public class GregoryGlobalState : VillageNpcGlobalState
{
    public GregoryGlobalState(VillageNpcBase owner) : base(owner)
    {
    }
}
//Idle
public class GregoryIdleState : VillageNpcIdleState
{
    public GregoryIdleState(VillageNpcBase owner) : base(owner)
    {
    }
}
public class GregoryWantToTalkState : VillageNpcWantToTalkState
{
    public GregoryWantToTalkState(VillageNpcBase owner) : base(owner)
    {
    }
}
