/*
 * Damaged state; everything is inherited from MonsterDamagedState and nothing is overridden.
 */
using UnityEngine;
using Constants;

// 데미지
// __2015_SEASON2__
public class SkeletonArcherDamagedState : MonsterDamagedState
{
    public SkeletonArcherDamagedState( MonsterRootBase owner ) : base( owner )
    { }
}
