using UnityEngine;

/// <summary>
/// Archer name for the shared AI player end-game state; adds nothing.
/// </summary>
public class AIArcherEndGameState : AIPlayerEndGameState
{
    #region initialize
    public AIArcherEndGameState(Player owner)
        : base(owner)
    { 
    }
    #endregion
}
