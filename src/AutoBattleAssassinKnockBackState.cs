/*
 * Auto-battle assassin knockback that only sets the inherited check-point ratio and play time.
 */
using UnityEngine;


public class AutoBattleAssassinKnockBackState : AutoBattlePlayerKnockBackState
{
    public AutoBattleAssassinKnockBackState(Player owner)
        : base(owner)
    {
        _checkPointRatio = 0.568f;
        _totalPlayTime = 0.977022f;
    }
}
