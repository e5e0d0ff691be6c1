/*
 * Berious's states reuse the shared village NPC bases, and only the idle state changes behaviour.
 */
using UnityEngine;

public class BeriousGlobalState : VillageNpcGlobalState
{
    public BeriousGlobalState(VillageNpcBase owner) : base(owner)
    {
    }
}
public class BeriousIdleState : VillageNpcIdleState
{
    public BeriousIdleState(VillageNpcBase owner) : base(owner)
    {
    }
    /// <summary>
    /// The body is empty, so after Enter's single idle_001 play no further idle clip is started.
    /// </summary>
    public override void Update()
    {
    }
}
public class BeriousWantToTalkState : VillageNpcWantToTalkState
{
    public BeriousWantToTalkState(VillageNpcBase owner) : base(owner)
    {
    }
}
