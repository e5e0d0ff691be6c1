using UnityEngine;

/// <summary>
/// Stun state; uses the base behaviour unchanged.
/// </summary>
public class HobGoblinMinionStunState : MonsterStunState
{
    public HobGoblinMinionStunState(MonsterRootBase owner) : base(owner)
    {
    }
}
