/*
 * Move-to-position state, taking all behaviour from MonsterMoveToPositionState as is.
 */
using UnityEngine;
using Constants;

// __2015_SEASON2__
public class SkeletonArcherMoveToPositionState : MonsterMoveToPositionState
{
    public SkeletonArcherMoveToPositionState( MonsterRootBase owner ) : base( owner )
    { }
}
