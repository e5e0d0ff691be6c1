/*
 * Chase state that takes all its behaviour from ObdeniaMonsterChaseState.
 */
using UnityEngine;

public class ObdeniaGoblinBerserkChaseState : ObdeniaMonsterChaseState
{
    public ObdeniaGoblinBerserkChaseState(MonsterRootBase owner)
        : base(owner)
    {
    }
}
