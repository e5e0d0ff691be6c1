/*
 * Auto-battle archer knockback that sets its own check ratio and total play time.
 */
using UnityEngine;

public class AutoBattleArcherKnockBackState : AutoBattlePlayerKnockBackState
{
    public AutoBattleArcherKnockBackState(Player owner) : base(owner) 
    {
        _checkPointRatio = 0.59f;
        _totalPlayTime = 0.977022f;
    }
}
