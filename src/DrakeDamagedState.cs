using UnityEngine;

/// <summary>
/// Drake 피격
/// </summary>
public class DrakeDamagedState : MonsterDamagedState
{
    /// <summary>
    /// This uses the shared damaged behaviour unchanged.
    /// </summary>
    public DrakeDamagedState(MonsterRootBase owner) : base(owner)
    {

    }
}
