/*
 * Run-away state; MonsterRunAwayState supplies all behaviour unchanged.
 */
using UnityEngine;
using Constants;

// 도망가기.
// __2015_SEASON2__
public class SkeletonArcherRunAwayState : MonsterRunAwayState
{
    public SkeletonArcherRunAwayState( MonsterRootBase owner ) : base( owner )
    {  }
}
