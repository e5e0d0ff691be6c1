/*
 * Archer name for the shared AI player attack-delay state; adds nothing.
 */
using UnityEngine;

public class AIArcherAttackDelayState : AIPlayerAttackDelayState
{
    #region initialize
    public AIArcherAttackDelayState(Player owner)
        : base(owner)
    { 
    }
    #endregion
}
