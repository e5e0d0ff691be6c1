/*
 * Death state for the archer, inheriting all of MonsterDieState's behaviour.
 */
using UnityEngine;
using Constants;

// __2015_SEASON2__
public class SkeletonArcherDieState : MonsterDieState
{
    public SkeletonArcherDieState( MonsterRootBase owner ) : base( owner )
    { }
}
