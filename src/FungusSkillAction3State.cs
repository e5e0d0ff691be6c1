/// <summary>
/// Runs the fungus's third skill, a forward lunge. The base plays the animation and an "atk03"
/// effect is spawned. Between the "move" and "moveend" animation events, Update pushes the owner
/// straight ahead with obstacle avoidance turned off. OnMessage saves the avoidance settings on
/// "move" and restores them on "moveend"; Leave restores them too if the state is left while still
/// moving.
/// </summary>
public class FungusSkillAction3State : MonsterSkillStateBase {
    /// <summary>
    /// Set by "move" and cleared by "moveend" or Leave; Update moves the owner only while it is
    /// true.
    /// </summary>
    private          bool                _bMove;
    private          UnityEngine.ObstacleAvoidanceType  _orgAvoidanceType;
    private          int                    _orgAvoidanceValue;

    public FungusSkillAction3State(MonsterRootBase owner) : base(owner) {
    }

    public override string GetSkillAnimationName() {
        return this._owner.GetSkillAnimationName(3);
    }

    public override void Enter() {
        base.Enter();
    }

    public override void StartSkillAnimation() {
        base.StartSkillAnimation();
        // The effect handle is not kept, so Leave does not remove this effect.
        SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(this._owner.GetEffectPathKey("atk03"), "AssetBundleCacheAutoDelete", this._owner.transform, null);
    }

    public override void Leave() {
        if (this._bMove) {
            this._bMove = false;
            base._owner._NavAgentController.obstacleAvoidanceType = this._orgAvoidanceType;
            base._owner._NavAgentController.avoidancePriority = this._orgAvoidanceValue;
        }
        base.Leave();
    }

    public override void Update() {
        base.Update();
        if (this._bMove) {
            // Speed is twice the walk speed per second: a walk speed of 3 gives 6 units per
            // second, or 0.12 units per frame at a deltaTime of 0.02.
            this._owner._MoveController.Move(this._owner.transform.forward * this._owner._WalkSpeed * 2f * UnityEngine.Time.deltaTime);
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt) {
        bool handled = false;
        if (evt._commonEventType == CommonEventType.AnimationEvent) {
            AnimationEvent animationEvent = evt as AnimationEvent;
            if (animationEvent._AniEventType == AnimationEventType.Other) {
                string keyName = animationEvent._KeyName;
                if (keyName != null) {
                    // "lookatend" is consumed with no action, so it never reaches the base
                    // handler.
                    if (!(keyName == "lookatend")) {
                        if (!(keyName == "move")) {
                            if (keyName == "moveend") {
                                if (this._bMove) {
                                    this._bMove = false;
                                }
                                base._owner._NavAgentController.obstacleAvoidanceType = this._orgAvoidanceType;
                                base._owner._NavAgentController.avoidancePriority = this._orgAvoidanceValue;
                                handled = true;
                            }
                        }
                        else {
                            this._orgAvoidanceType = base._owner._NavAgentController.obstacleAvoidanceType;
                            this._orgAvoidanceValue = base._owner._NavAgentController.avoidancePriority;
                            base._owner._NavAgentController.obstacleAvoidanceType = UnityEngine.ObstacleAvoidanceType.NoObstacleAvoidance;
                            // Priority is set to a fixed 60, whatever the saved value was.
                            base._owner._NavAgentController.avoidancePriority = 60;
                            this._bMove = true;
                            handled = true;
                        }
                    }
                    else {
                        handled = true;
                    }
                }
            }
        }
        if (handled) {
            return true;
        }
        return base.OnMessage(senderObj, evt);
    }
}
