using UnityEngine;



/// <summary>
/// This uses the shared stun behaviour unchanged.
/// </summary>
public class DrakeStunState : MonsterStunState
{
    public DrakeStunState(MonsterRootBase owner) : base(owner)
    {

    }
}
