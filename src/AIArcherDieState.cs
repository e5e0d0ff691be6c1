using UnityEngine;

/// <summary>
/// Archer name for the shared AI player die state; adds nothing.
/// </summary>
public class AIArcherDieState : AIPlayerDieState
{
    #region initialize
    public AIArcherDieState(Player owner)
        : base(owner)
    { 
    }
    #endregion
}
