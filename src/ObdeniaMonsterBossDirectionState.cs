/*
 * Plays the attack-idle clip when the monster has one and falls back to the ordinary idle clip
 * otherwise; there is no Update, so the state holds until something else changes it.
 */
using UnityEngine;

public class ObdeniaMonsterBossDirectionState : ObdeniaBaseMonsterState
{
    public ObdeniaMonsterBossDirectionState(MonsterRootBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        string bosstAniName = Constants.ActorCommonAniName.atk_idle_001.FastToString();

        if (_owner._AnimationController.IsHaveClip(bosstAniName))
        {
            _owner._AnimationController.Play(bosstAniName);
        }
        else
        {
            _owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.FastToString());
        }
    }
}
