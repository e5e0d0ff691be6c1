/*
 * Archer auto-battle attack delay state, keeping the player base behaviour unchanged.
 */
using UnityEngine;

public class AutoBattleArcherAttackDelayState : AutoBattlePlayerAttackDelayState
{
    public AutoBattleArcherAttackDelayState(Player owner) : base(owner)
    {
    }
}
