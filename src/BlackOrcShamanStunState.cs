using UnityEngine;

/// <summary>
/// Uses the base stun behaviour with no changes.
/// </summary>
public class BlackOrcShamanStunState : MonsterStunState
{
    public BlackOrcShamanStunState(MonsterRootBase owner) :
        base(owner)
    {
    }
}
