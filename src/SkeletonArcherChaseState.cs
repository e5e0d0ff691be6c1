/*
 * Chase state for the archer, using MonsterChaseState's behaviour with no changes.
 */
using UnityEngine;
using Constants;

// __2015_SEASON2__
public class SkeletonArcherChaseState : MonsterChaseState
{
    public SkeletonArcherChaseState( MonsterRootBase owner ) : base( owner )
    {

    }
}
