/*
 * Patrol state; MonsterPatrolState supplies all behaviour and nothing here overrides it.
 */
using UnityEngine;
using Constants;

// __2015_SEASON2__
public class SkeletonArcherPatrolState : MonsterPatrolState
{
    public SkeletonArcherPatrolState( MonsterRootBase owner ) : base( owner )
    {

    }
}
