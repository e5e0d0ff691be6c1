/*
 * Knock-back state; all behaviour comes from MonsterKnockBackState unchanged.
 */
using UnityEngine;
using Constants;

// 넉백
// __2015_SEASON2__
public class SkeletonArcherKnockBackState : MonsterKnockBackState
{
    public SkeletonArcherKnockBackState( MonsterRootBase owner ) : base( owner )
    { }
}
