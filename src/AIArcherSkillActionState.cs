using UnityEngine;

/// <summary>
/// Archer name for the shared AI player skill-action state; adds nothing.
/// </summary>
public class AIArcherSkillActionState : AIPlayerSkillActionState
{
    #region initialize
    public AIArcherSkillActionState(Player owner)
        : base(owner)
    { 
    }
    #endregion
}
