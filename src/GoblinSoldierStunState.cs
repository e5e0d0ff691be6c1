/*
 * Stun state; MonsterStunState provides everything it does.
 */
using UnityEngine;

public class GoblinSoldierStunState : MonsterStunState
{
    public GoblinSoldierStunState(MonsterRootBase owner)
        : base(owner)
    {
    }
}
