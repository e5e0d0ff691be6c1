/*
 * Archer auto-battle global state, built on the player global state with nothing added.
 */
using UnityEngine;

public class AutoBattleArcherGlobalState : AutoBattlePlayerGlobalState
{
    //---------------------------------------------------------------------------------------
    //Function ( Public )
    public AutoBattleArcherGlobalState(Player owner) : base(owner) 
    { 
 
    }
}
