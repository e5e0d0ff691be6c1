/// <summary>
/// Runs a normal fungus's spawn sequence. The monster holds a looping pre-start pose until combat
/// is allowed or the direction trigger is set, then plays the start animation once, then hands off
/// to the ordering or thinking state when the animation ends. Unlike the elite version it neither
/// faces a target nor pauses in idle. While the state is active, the shadow stays hidden until the
/// StartAni event, movement debuffs are ignored and the nav avoidance priority is 0. Leave undoes
/// the last two, taking the priority from GetNavMeshAgentAvoidancePriority.
/// </summary>
public class FungusStartState : BaseMonsterState {
    protected FungusStartState.State _state;

    public FungusStartState(MonsterRootBase owner) : base(owner) {
    }

    public override void Enter() {
        this._state = FungusStartState.State.Ready;
        this._owner._Shadow.SetActive(false);
        this._owner._AnimationController.Play("start_idle_001", UnityEngine.WrapMode.Loop, false);
        this._owner.IgnoreMovingDebuff(true);
        this._owner._NavAgentController.avoidancePriority = 0;
    }

    public override void Update() {
        switch (this._state) {
            case FungusStartState.State.Ready: {
                this.UpdateReady();
                break;
            }
            case FungusStartState.State.Play: {
                this.UpdatePlay();
                break;
            }
        }
    }

    protected void UpdateReady() {
        if (this._owner._IsAbleCombat || this._owner._DirectionTrigger) {
            this._owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.start_001), UnityEngine.WrapMode.Once, false);
            this._state = FungusStartState.State.Play;
        }
    }

    protected void UpdatePlay() {
        if (!this._owner._AnimationController._IsPlaying) {
            // Checked every frame in Play, so the hand-off happens on the first frame the start
            // animation is no longer playing; non-master clients wait for orders while the master
            // picks the next action.
            if (!SingletonBase<GameInfo>.Instance.IsMonsterOrderMaster() && !SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster) {
                this._owner.ChangeState(Constants.ObjectState.ActorReadyOrder, true, new object[0]);
            }
            else {
                this._owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true, new object[0]);
            }
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt) {
        bool handled = false;
        if (evt._commonEventType == CommonEventType.AnimationEvent) {
            AnimationEvent animationEvent = evt as AnimationEvent;
            if (animationEvent._AniEventType == AnimationEventType.StartAni) {
                base._owner._Shadow.SetActive(true);
                handled = true;
            }
        }
        if (handled) {
            return true;
        }
        return base.OnMessage(senderObj, evt);
    }

    public override void Leave() {
        base.Leave();
        base._owner.IgnoreMovingDebuff(false);
        this._owner._NavAgentController.avoidancePriority = this._owner.GetNavMeshAgentAvoidancePriority();
    }

    public enum State {
        Ready,
        Play
    }
}
