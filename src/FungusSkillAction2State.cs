/*
 * Runs the fungus's second skill. It plays the skill animation with two attached effects, and
 * between the animation's "move" and "moveend" events it turns off obstacle avoidance and polls
 * for targets in a full circle of the owner's radius. The first poll that finds anyone sends the
 * skill's buffs and stops polling, so the skill lands at most once per move window. OnMessage
 * opens and closes that window and Update does the polling. Leave undoes whatever is still active:
 * the avoidance settings and both effects.
 */
using System.Collections.Generic;

public class FungusSkillAction2State : MonsterSkillStateBase {
    /// <summary>
    /// Set only inside the move window and only until a hit lands; Update polls while it is true.
    /// </summary>
    private          bool                _bCheckAttack;
    /// <summary>
    /// Seconds until the next poll. It is 0 after StartSkillAnimation, so the first poll runs on
    /// the first frame after "move".
    /// </summary>
    private          float               _bCheckAttackDelay;
    private          SimpleEffect        _effect;
    private          SimpleEffect        _groundEffect;
    /// <summary>
    /// Working copy of the skill's buffs, built on the first poll and kept across uses of this
    /// state for as long as it holds entries.
    /// </summary>
    private          List<BuffEvent>     _tempBuffs;
    private          UnityEngine.ObstacleAvoidanceType  _orgAvoidanceType;
    private          int                    _orgAvoidanceValue;
    /// <summary>
    /// Tells Leave whether the saved avoidance settings still need to be put back.
    /// </summary>
    private          bool                   _bAvoidanceChanged;

    public FungusSkillAction2State(MonsterRootBase owner) : base(owner) {
    }

    public override string GetSkillAnimationName() {
        return this._owner.GetSkillAnimationName(2);
    }

    public override void Enter() {
        base.Enter();
    }

    public override void StartSkillAnimation() {
        this._owner._MoveController.Stop();
        // A positive attack speed scales the animation; zero or less plays it at its default
        // speed.
        if (this._owner._AtkSpeed > 0f) {
            this._owner._AnimationController.Play(this.GetSkillAnimationName(), this._owner._AtkSpeed, UnityEngine.WrapMode.Once, false);
        }
        else {
            this._owner._AnimationController.Play(this.GetSkillAnimationName(), UnityEngine.WrapMode.Once, false);
        }
        this._bCheckAttack = false;
        // With no target the state changes at once, and both paths return before the effects
        // are made.
        if (this._owner._TargetObject == null) {
            if (!SingletonBase<GameInfo>.Instance.IsMonsterOrderMaster() && !SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster) {
                this._owner.ChangeState(Constants.ObjectState.ActorReadyOrder, true, new object[0]);
                return;
            }
            this._owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true, new object[0]);
            return;
        }
        this._bCheckAttackDelay = 0f;
        this._effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(this._owner.GetEffectPathKey("atk02"), "AssetBundleCacheAutoDelete", this._owner.transform, null);
        this._groundEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(this._owner.GetEffectPathKey("atk02_ground"), "AssetBundleCacheAutoDelete", this._owner.transform, null);
    }

    public override void Leave() {
        base.Leave();
        this._bCheckAttack = false;
        this._owner._MoveController.Stop();
        this._owner._NavAgentController.Stop(false);
        if (this._bAvoidanceChanged) {
            this._owner._NavAgentController.obstacleAvoidanceType = this._orgAvoidanceType;
            this._owner._NavAgentController.avoidancePriority = this._orgAvoidanceValue;
            this._bAvoidanceChanged = false;
        }
        if (this._effect != null) {
            // Effects are deleted at once by their hash code, and the fields are cleared so a
            // later Leave does not delete them again.
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(this._effect.GetHashCode(), 0f);
            this._effect = null;
        }
        if (this._groundEffect != null) {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(this._groundEffect.GetHashCode(), 0f);
            this._groundEffect = null;
        }        
    }

    public override void Update() {
        base.Update();
        if (this._bCheckAttack && this._owner._TargetObject != null) {
            this._bCheckAttackDelay -= UnityEngine.Time.deltaTime;
            if (this._bCheckAttackDelay <= 0f) {
                if (this._tempBuffs == null || this._tempBuffs.Count <= 0) {
                    this._tempBuffs = GameUtil.CloneBuffList(this._BuffEvents);
                }
                int count = this._tempBuffs.Count;
                for (int i = 0; i < count; i++) {
                    // Each buff's range becomes the owner's radius and its angle becomes 360, so
                    // the search covers a full circle around the owner whatever way it faces.
                    this._tempBuffs[i]._BuffScope = this._owner._Radius;
                    this._tempBuffs[i]._BuffAngle = 360f;
                }
                List<ObjectBase> targets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(this._tempBuffs, new UnityEngine.Vector3?(this._owner.transform.position), new UnityEngine.Vector3?(this._owner.transform.forward));
                // With no one in range nothing is sent and polling continues.
                if (targets.Count > 0) {
                    this._owner.SetSendBuffEvents(this._tempBuffs);
                    targets = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(this._tempBuffs, null, null);
                    this._bCheckAttack = false;
                }
                // After each poll the next one waits 0.01 s; at 60 frames per second deltaTime is
                // about 0.0167, so in practice it polls every frame.
                this._bCheckAttackDelay = 0.01f;
            }
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt) {
        bool handled = false;
        if (evt._commonEventType == CommonEventType.AnimationEvent) {
            AnimationEvent animationEvent = evt as AnimationEvent;
            switch (animationEvent._AniEventType) {
                // Marked handled with no action, so the base class never sees the Attack event;
                // hits come only from the poll in Update.
                case AnimationEventType.Attack: {
                    handled = true;
                    break;
                }
                case AnimationEventType.Other: {
                    string keyName = animationEvent._KeyName;
                    if (keyName != null) {
                        // "move" saves the avoidance settings before changing them and "moveend"
                        // puts them back; if "moveend" never comes, Leave puts them back.
                        if (!(keyName == "move")) {
                            if (keyName == "moveend") {
                                this._owner._NavAgentController.obstacleAvoidanceType = this._orgAvoidanceType;
                                this._owner._NavAgentController.avoidancePriority = this._orgAvoidanceValue;
                                this._bAvoidanceChanged = false;
                                // "moveend" also stops polling, so a skill that found no one
                                // inside the window does nothing.
                                this._bCheckAttack = false;
                                handled = true;
                            }
                        }
                        else {
                            this._orgAvoidanceType = this._owner._NavAgentController.obstacleAvoidanceType;
                            this._orgAvoidanceValue = this._owner._NavAgentController.avoidancePriority;
                            this._owner._NavAgentController.obstacleAvoidanceType = UnityEngine.ObstacleAvoidanceType.NoObstacleAvoidance;
                            this._owner._NavAgentController.avoidancePriority = 60;
                            this._bAvoidanceChanged = true;
                            this._bCheckAttack = true;
                            handled = true;
                        }
                    }
                    break;
                }
            }
        }
        if (handled) {
            return true;
        }
        return base.OnMessage(senderObj, evt);
    }
}
