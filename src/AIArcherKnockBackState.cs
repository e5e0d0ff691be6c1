using UnityEngine;

/// <summary>
/// Archer name for the shared AI player knock-back state; adds nothing.
/// </summary>
public class AIArcherKnockBackState : AIPlayerKnockBackState
{
    #region initialize
    public AIArcherKnockBackState(Player owner)
        : base(owner)
    { 
    }
    #endregion
}
