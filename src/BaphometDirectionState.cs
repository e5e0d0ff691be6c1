/*
 * Plays a scripted sequence: skill clip 3, then skill clip 2, then a walk to a fixed point, after
 * which the boss goes idle.
 */
using UnityEngine;

public class BaphometDirectionState : BaseMonsterState
{
    /// <summary>
    /// Step counter for Update: 0 waits on the first clip, 1 waits on the second, and at 2 the
    /// switch matches nothing while the walk runs.
    /// </summary>
    protected int _directionState = 0;
    public BaphometDirectionState(MonsterRootBase owner)
        : base(owner)
    {

    }

    public override void Enter()
    {
        _owner._AnimationController.Play(_owner.GetSkillAnimationName(3), WrapMode.Once, false);
    }

    public override void Update()
    {
        // Each step starts only once the previous clip has stopped playing, so the clips run back
        // to back.
        if(_owner._AnimationController._IsPlaying == false)
        {
            switch (_directionState)
            {
                case 0:
                    _owner._AnimationController.Play(_owner.GetSkillAnimationName(2), WrapMode.Once, false);
                    ++_directionState;
                    break;
                case 1:
                    _owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.walk_001), false);
                    // The destination is (-135, 3, 27) scaled by 0.01, which is (-1.35, 0.03,
                    // 0.27).
                    _owner._MoveController.MoveToTargetPosition(new Vector3(-135, 3, 27) * 0.01f, 0.005f, 0.03f);
                    ++_directionState;
                    break;
            }
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        switch (evt._commonEventType)
        {
            case CommonEventType.MoveEvent:
                {
                    MoveEvent moveEvt = evt as MoveEvent;
                    switch (moveEvt._moveEventType)
                    {
                        case MoveEventType.Complete:
                            {
                                // Reaching the destination ends this state, not a clip ending; the
                                // return value stays false either way.
                                _owner.ChangeState(Constants.ObjectState.ActorIdle);
                                break;
                            }
                    }
                    break;
                }
        }

        return false;
    }

    public override void Leave()
    {

    }
}
