using UnityEngine;

/// <summary>
/// Archer name for the shared AI player damaged state; adds nothing.
/// </summary>
public class AIArcherDamagedState : AIPlayerDamagedState
{
    #region initialize
    public AIArcherDamagedState(Player owner)
        : base(owner)
    { 
    }
    #endregion
}
