using UnityEngine;

/// <summary>
/// DrakeKnockBackState, 넉백
/// </summary>
public class DrakeKnockBackState : MonsterKnockBackState
{
    /// <summary>
    /// This uses the shared knock-back behaviour unchanged.
    /// </summary>
    public DrakeKnockBackState(MonsterRootBase owner) : base(owner)
    {

    }
}
