using UnityEngine;
using Constants;

/// <summary>
/// Uses the shared stun behaviour unchanged.
/// </summary>
public class PoisonMandrakeStunState : MonsterStunState
{
    public PoisonMandrakeStunState(MonsterRootBase owner)
        : base(owner){}
}
