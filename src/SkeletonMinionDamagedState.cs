/*
 * Skeleton minion damaged state; all behaviour is inherited from MonsterDamagedState.
 */
using UnityEngine;

public class SkeletonMinionDamagedState : MonsterDamagedState
{
    public SkeletonMinionDamagedState(MonsterRootBase owner)
        : base(owner)
    {
    }
}
