/*
 * Archer auto-battle skill action state; the player base behaviour applies unchanged.
 */
using UnityEngine;

public class AutoBattleArcherSkillActionState : AutoBattlePlayerSkillActionState
{
    public AutoBattleArcherSkillActionState(Player owner) : base(owner) 
    { 
 
    }
}
