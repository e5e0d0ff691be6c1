/*
 * Assassin auto-battle skill action; all work is done by the player state.
 */
using UnityEngine;

public class AutoBattleAssassinSkillActionState : AutoBattlePlayerSkillActionState
{
    public AutoBattleAssassinSkillActionState(Player owner)
        : base(owner)
    { }
}
