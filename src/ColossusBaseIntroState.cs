/*
 * Plays the colossus start clip once on entry, then in Update waits for it to finish and switches
 * to the looping idle animation. A small DirectionState value (Ready, Play, End) guards that
 * switch so it runs once per entry, and Leave puts it back to Ready. StartAni animation events are
 * swallowed here, and every other message goes to the base state.
 */
using UnityEngine;

public class ColossusBaseIntroState : BaseMonsterState
{
    /// <summary>
    /// Set true once the intro clip has finished; Leave does not clear it.
    /// </summary>
    protected bool _endStartDirection;

    private DirectionState _state;

    public ColossusBaseIntroState(MonsterRootBase owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        _owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.start_001), WrapMode.Once);
        // Play is set only after the clip is started, so the first Update sees a playing
        // animation.
        _state = DirectionState.Play;
    }

    public override void Update()
    {
        base.Update();

        // Once the intro clip stops, switches to looping idle a single time and _state moves to
        // End.
        if (_state == DirectionState.Play && !_owner._AnimationController._IsPlaying)
        {
            _endStartDirection = true;
            _state = DirectionState.End;
            string aniName = _owner.GetIdleAnimationName();
            _owner._AnimationController.Play(aniName, WrapMode.Loop);
        }
    }

    public override void Leave()
    {
        base.Leave();

        _state = DirectionState.Ready;
    }


    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isAniEvent = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent aniEvent = evt as AnimationEvent;
                    switch (aniEvent._AniEventType)
                    {
                        case AnimationEventType.StartAni:
                            isAniEvent = true;

                            break;
                    }
                }
                break;
        }

        // Returning here keeps StartAni from reaching the base handler.
        if (isAniEvent)
            return isAniEvent;

        //기본 이벤트 처리
        return base.OnMessage(senderObj, evt);
    }

    public enum DirectionState
    {
        Ready,
        Play,
        End,
    }
}
