/*
 * Plays the idle clip and moves the monster into combat preparation as soon as it can fight and is
 * not playing by order.
 */
using System;
using UnityEngine;

public class ObdeniaMonsterIdleState : ObdeniaBaseMonsterState
{
    protected float _idleTime;

    protected float _patrolStartTime;



    public ObdeniaMonsterIdleState(MonsterRootBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        _owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.FastToString());
        // A fresh random value between 2 and 6 is drawn on each entry, and _idleTime restarts from
        // zero to count seconds spent here.
        _patrolStartTime = UnityEngine.Random.Range(2.0f, 6.0f);
        _idleTime = 0.0f;
    }

    public override void Update()
    {
        _idleTime += Time.deltaTime;

        // 명령 처리를 설정하지 않았다면..
        if (!_owner.IsPlayingByOrder() && _owner._IsAbleCombat)
        {
            _owner.ChangeState(Constants.ObjectState.ActorPrepareCombat);
        }
    }
}
