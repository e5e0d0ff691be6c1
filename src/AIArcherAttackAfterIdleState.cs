/*
 * Archer name for the shared AI player attack-after-idle state; adds nothing.
 */
using UnityEngine;

public class AIArcherAttackAfterIdleState : AIPlayerAttackAfterIdleState
{
    #region initialize
    public AIArcherAttackAfterIdleState(Player owner)
        : base(owner)
    { 
    }
    #endregion
}
