/// <summary>
/// Runs an elite fungus's spawn sequence as a three-step machine driven by Update. In Ready it
/// waits in a looping pre-start pose, in Play it runs the start animation once, and in Wait it
/// holds in idle until the monster can fight, then hands off to the ordering or thinking state.
/// Enter must run first: it resets the step to Ready, hides the shadow and makes the owner ignore
/// movement debuffs. The shadow comes back on the animation's StartAni event. The debuff flag is
/// cleared when the start animation ends or when the state is left.
/// </summary>
public class FungusEliteStartState : BaseMonsterState {
    /// <summary>
    /// Current step, reset to Ready by Enter and only ever moved forward by UpdateReady and
    /// UpdatePlay.
    /// </summary>
    protected FungusEliteStartState.State _state;

    public FungusEliteStartState(MonsterRootBase owner) : base(owner) {
    }

    public override void Enter() {
        this._state = FungusEliteStartState.State.Ready;
        this._owner._Shadow.SetActive(false);
        this._owner._AnimationController.Play("start_idle_001", UnityEngine.WrapMode.Loop, false);
        this._owner.IgnoreMovingDebuff(true);
    }

    public override void Update() {
        switch (this._state) {
            case FungusEliteStartState.State.Ready: {
                this.UpdateReady();
                break;
            }
            case FungusEliteStartState.State.Play: {
                this.UpdatePlay();
                break;
            }
            case FungusEliteStartState.State.Wait: {
                this.UpdateWait();
                break;
            }
        }
    }

    protected void UpdateReady() {
        // When combat is allowed and a top-threat target exists, the monster turns toward it; in
        // party play only the network master also starts combat and takes that target, so other
        // clients just turn.
        if (this._owner._IsAbleCombat && this._owner._ThreatLevelList.GetTargetByRank(0) != null) {
            bool callChangeTarget = true;
            if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party && !SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster) {
                callChangeTarget = false;
            }
            // The target's height is replaced with the owner's own y, so the turn happens only
            // around the vertical axis.
            this._owner.transform.LookAt(new UnityEngine.Vector3(this._owner._ThreatLevelList.GetTargetByRank(0).transform.position.x, this._owner.transform.position.y, this._owner._ThreatLevelList.GetTargetByRank(0).transform.position.z));
            if (callChangeTarget) {
                this._owner.StartCombat(true);
                this._owner.ChangeTarget(this._owner._ThreatLevelList.GetTargetByRank(0));
            }
        }
        // This is checked in the same frame as the facing step, so either combat readiness or the
        // trigger set by PreDirection starts the one-shot start animation.
        if (this._owner._IsAbleCombat || this._owner._DirectionTrigger) {
            this._owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.start_001), UnityEngine.WrapMode.Once, false);
            this._state = FungusEliteStartState.State.Play;
        }
    }

    protected void UpdatePlay() {
        if (!this._owner._AnimationController._IsPlaying) {
            this._owner.IgnoreMovingDebuff(false);
            this._owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.idle_001), UnityEngine.WrapMode.Loop, false);
            this._state = FungusEliteStartState.State.Wait;
        }
    }

    protected void UpdateWait() {
        if (this._owner._IsAbleCombat) {
            // Clients that are neither monster-order master nor network master wait for orders;
            // the master picks the next action itself.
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
        switch (evt._commonEventType) {
            case CommonEventType.AnimationEvent: {
                AnimationEvent animationEvent = evt as AnimationEvent;
                if (animationEvent._AniEventType == AnimationEventType.StartAni) {
                    base._owner._Shadow.SetActive(true);
                    handled = true;
                }
                break;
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
    }

    public enum State {
        Ready,
        Play,
        Wait
    }
}
