/*
 * Return-to-spawn state; all of MonsterReturnToSpawnPosState's behaviour is used without changes.
 */
using UnityEngine;
using Constants;

// 스폰 포인트로 다시가기
// __2015_SEASON2__
public class SkeletonArcherReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
    public SkeletonArcherReturnToSpawnPosState( MonsterRootBase owner ) : base( owner )
    {   }
}
