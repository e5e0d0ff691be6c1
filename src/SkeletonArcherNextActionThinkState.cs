/*
 * Next-action decision state for the archer, inherited wholesale from MonsterNextActionThinkState.
 */
using UnityEngine;
using Constants;

// __2015_SEASON2__
public class SkeletonArcherNextActionThinkState : MonsterNextActionThinkState
{
    public SkeletonArcherNextActionThinkState( MonsterRootBase owner ) : base( owner )
    { }
}
