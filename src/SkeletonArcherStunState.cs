/*
 * Stun state for the archer, taken unchanged from MonsterStunState.
 */
using UnityEngine;
using Constants;

// 스턴
// __2015_SEASON2__
public class SkeletonArcherStunState : MonsterStunState
{
    public SkeletonArcherStunState( MonsterRootBase owner ) : base( owner )
    { }
}
