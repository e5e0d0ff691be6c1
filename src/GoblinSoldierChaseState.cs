/*
 * Chase state whose behaviour comes entirely from MonsterChaseState.
 */
using UnityEngine;

public class GoblinSoldierChaseState : MonsterChaseState
{
    public GoblinSoldierChaseState(MonsterRootBase owner)
        : base(owner)
    {
    }
}
