/*
 * Runs the boss's opening presentation: Enter plays start_001 once and spawns an intro effect on
 * the owner, and Update waits for that clip to stop, then loops the idle clip and removes the
 * effect. The DirectionState value moves from Ready to Play to End, so that switch happens a
 * single time per entry. Leave resets to Ready and removes the effect if the intro was cut short.
 * StartAni animation events are consumed here, and every other message goes to the base handler.
 */
using UnityEngine;

public class BaphometIntroBossState : BaseMonsterState
{
    /// <summary>
    /// Ready before Enter and after Leave, Play while the start clip runs, End once the idle loop
    /// has begun.
    /// </summary>
    public enum DirectionState
    {
        Ready,
        Play,
        End
    }

    /// <summary>
    /// Intro effect handle, null whenever no effect is alive, so Update and Leave can both try to
    /// delete it and only the first does so.
    /// </summary>
    protected SimpleEffect _startEffect = null;
    protected bool _endStartDirection = false;
    DirectionState _state = DirectionState.Ready;

    public BaphometIntroBossState(MonsterRootBase owner)
        : base(owner)
    {

    }

    public override void Enter()
    {
        _owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.start_001), WrapMode.Once, false);
        
        _startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("intro"), "AssetBundleCacheAutoDelete", _owner.transform);
       
        _state = DirectionState.Play;
    }

    public override void Update()
    {
        base.Update();

        if (_state == DirectionState.Play)
        {
            if (_owner._AnimationController._IsPlaying == false)
            {
                // This marks the intro as finished; the idle clip is started a single time and
                // the state moves to End.
                _endStartDirection = true;
                _state = DirectionState.End;
                string aniName = _owner.GetIdleAnimationName();
                _owner._AnimationController.Play(aniName, WrapMode.Loop, false);

                if (_startEffect != null)
                {
                    // Effects are removed by the handle's hash code, and the field is cleared so
                    // Leave will not delete it again.
                    SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEffect.GetHashCode());
                    _startEffect = null;
                }
            }
        }
    }

    public override void Leave()
    {
        base.Leave();

        _state = DirectionState.Ready;
        if (_startEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEffect.GetHashCode());
            _startEffect = null;
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isExecuted = false;
        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent aniEvt = evt as AnimationEvent;
                    switch (aniEvt._AniEventType)
                    {
                        case AnimationEventType.StartAni:
                            {

                                // Swallows StartAni so the base handler never sees it during the
                                // intro.
                                isExecuted = true;

                                break;
                            }
                    }
                    break;
                }
        }
        
        if(isExecuted)
        {
            return isExecuted;
        }

        return base.OnMessage(senderObj, evt);
    }
}
