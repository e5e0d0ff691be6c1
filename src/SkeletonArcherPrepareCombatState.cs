/*
 * Combat preparation state for the archer, fully inherited from MonsterPrepareCombatState.
 */
using UnityEngine;
using Constants;

// __2015_SEASON2__
public class SkeletonArcherPrepareCombatState : MonsterPrepareCombatState
{
    public SkeletonArcherPrepareCombatState( MonsterRootBase owner ) : base( owner )
    {

    }
}
