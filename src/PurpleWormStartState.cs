/*
 * Plays the worm's emergence. Enter prepares a hidden black stone effect, loops the start_ready
 * clip and shows the ready effect and particle. Update counts down a 4-second delay before showing
 * the stone, and moves to Idle once the animation controller reports nothing playing. The EndAni
 * event starts the start_001 clip with its effect, StartAni turns on the shadow and the stone, and
 * Leave deletes the effects and shows the stone in case the delay had not run out.
 */
using UnityEngine;

public class PurpleWormStartState : BaseMonsterState {
    protected SimpleEffect _startReadyEffect = null;
    protected SimpleParticle _startReadyParticle = null;
    protected SimpleEffect _startEffect = null;
    /// <summary>
    /// Seconds left before the stone appears; zero or less means the countdown is over.
    /// </summary>
    protected float _delay = 0;
    public PurpleWormStartState(MonsterRootBase owner)
        : base(owner) {
    }

    public override void Enter() {
        // Ready
        _delay = 4f;
        var world = _owner as PurpleWorm;
        if(world != null) {
            world._hole_stone = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("hole_stone"), "AssetBundleCacheAutoDelete", _owner.transform);
            // The stone is parented to the effect manager rather than the worm, so it stays where
            // the worm started.
            world._hole_stone.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
            world._hole_stone.transform.position = _owner.transform.position;
            // Stays hidden until OnBottom or the StartAni event shows it.
            world._hole_stone._RootObject.SetActive(false);
            world.SetStoneColor(world._hole_stone);
        } else {
            var obdenia = _owner as ObdeniaPurpleWorm;
            if (obdenia != null) {
                obdenia._hole_stone = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("hole_stone"), "AssetBundleCacheAutoDelete", _owner.transform);
                obdenia._hole_stone.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
                obdenia._hole_stone.transform.position = _owner.transform.position;
                obdenia._hole_stone._RootObject.SetActive(false);
                obdenia.SetStoneColor(obdenia._hole_stone);
            }
        }
        _owner._AnimationController.Play("start_ready_001", WrapMode.Loop);
        // The ready effect is also parented to the effect manager and given the worm as its owner.
        _startReadyEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("start_ready"), "AssetBundleCacheAutoDelete", _owner.transform);
        _startReadyEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
        _startReadyEffect.SetOwner(_owner);
        _startReadyParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey("start_ready_p"), "AssetBundleCacheAutoDelete", _owner.transform);
    }

    public override void Update() {
        if(_delay > 0) {
            // Example: at 60 frames per second the 4 seconds last about 240 frames, and OnBottom
            // then fires once.
            _delay -= Time.deltaTime;
            if(_delay <= 0) {
                OnBottom();
            }
        }
        
        // Checked every frame, even while the countdown is still running.
        if (_owner._AnimationController._IsPlaying == false) {
            _owner.ChangeState(Constants.ObjectState.ActorIdle);
        }
    }

    /// <summary>
    /// Moves the stone to the worm's current position and shows it; does nothing if the owner has
    /// no stone.
    /// </summary>
    protected void OnBottom() {
        var world = _owner as PurpleWorm;

        if (world != null && world._hole_stone != null) {
            world._hole_stone.transform.position = _owner.transform.position;
            world._hole_stone._RootObject.SetActive(true);
        } else {
            var obdenia = _owner as ObdeniaPurpleWorm;
            if (obdenia != null && obdenia._hole_stone != null) {
                obdenia._hole_stone.transform.position = _owner.transform.position;
                obdenia._hole_stone._RootObject.SetActive(true);
            }
        }
    }

    public override void Leave() {
        base.Leave();
        if (_startReadyEffect != null) {
            // Effects are deleted by hash code and their fields cleared, so a second Leave skips
            // them.
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startReadyEffect.GetHashCode());
            _startReadyEffect = null;
        }
        if(_startReadyParticle != null) {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_startReadyParticle.GetHashCode());
            _startReadyParticle = null;
        }
        if (_startEffect != null) {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEffect.GetHashCode());
            _startEffect = null;
        }

        // Shows the stone even when the state ends before the delay runs out or the StartAni event
        // arrives.
        OnBottom();
    }

    public override bool OnMessage(System.Object senderObj, BaseEvent evt) {
        bool result = false;

        switch (evt._commonEventType) {
            case CommonEventType.BuffEvent:
                // Outside ModeBossRelay scenes, buff events are marked as handled here and never
                // reach the base handler.
                if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.ModeBossRelay) {
                    result = true;   // start State에서는 버프가 동작하지 않음
                }
                break;
            case CommonEventType.AnimationEvent:
                AnimationEvent animationEvent = evt as AnimationEvent;
                switch (animationEvent._AniEventType) {
                    case AnimationEventType.EndAni:
                        
                        // Played once rather than looped; the effect created next is deleted in
                        // Leave.
                        _owner._AnimationController.Play(EnumHelper.FastToString(Constants.ActorCommonAniName.start_001), WrapMode.Once, false);
                        _startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("start"), "AssetBundleCacheAutoDelete", _owner.transform);
                        break;
                    case AnimationEventType.StartAni:
                        // This Code가 Bound를 계산하기 때문에 최초에 활성화 되면 안되고, Time Error로 인해서 비활성화 하면 안됨
                        if (_owner._Shadow != null) {
                            _owner._Shadow.SetActive(true);
                        }
                        // Places and shows the stone the same way OnBottom does.
                        var world = _owner as PurpleWorm;
                        if (world != null) {
                            world._hole_stone.transform.position = _owner.transform.position;
                            world._hole_stone._RootObject.SetActive(true);
                        } else {
                            var obdenia = _owner as ObdeniaPurpleWorm;
                            if (obdenia != null && obdenia._hole_stone != null) {
                                obdenia._hole_stone.transform.position = _owner.transform.position;
                                obdenia._hole_stone._RootObject.SetActive(true);
                            }
                        }
                        break;
                }

                break;
        }

        if (result)
            return true;

        return base.OnMessage(senderObj, evt);
    }
}
