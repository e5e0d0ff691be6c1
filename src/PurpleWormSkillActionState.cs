/*
 * Runs the worm's skill-1 action: it plays attack clip 1 with a start effect and uses the
 * animation's MovingStart and MovingEnd events to switch the owner's hit test to DoubleCircle and
 * back. It handles both PurpleWorm and ObdeniaPurpleWorm owners through casts. Leave restores
 * Default and deletes the effect, so neither outlives the state.
 */
using System;
using UnityEngine;
using Constants.DirectionAction;

public class PurpleWormSkillActionState : MonsterSkillStateBase {
    protected SimpleEffect _effect = null;
    public PurpleWormSkillActionState(MonsterRootBase owner)
        : base(owner) {
    }

    public override string GetSkillAnimationName() {
        // Uses slot 1 of the owner's attack clip mapping.
        return _owner.GetSkillAnimationName(1);
    }

    public override void Enter() {
        base.Enter();
    }

    public override void StartSkillAnimation() {
        base.StartSkillAnimation();
        // The effect's animation speed follows the owner's _AtkSpeed.
        _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("1_start"), "AssetBundleCacheAutoDelete", _owner.transform);
        _effect.SetAnimationSpeed(_owner._AtkSpeed);
    }

    public override void Leave() {
        base.Leave();

        // Resetting here covers leaving the state before MovingEnd arrives, which would otherwise
        // leave the wider DoubleCircle test active.
        PurpleWorm world = _owner as PurpleWorm;
        if (world != null) {
            world._CheckType = PurpleWorm.CheckType.Default;
        }

        ObdeniaPurpleWorm obdeniaPurpleWorm = _owner as ObdeniaPurpleWorm;
        if (obdeniaPurpleWorm != null) {
            obdeniaPurpleWorm._CheckType = ObdeniaPurpleWorm.CheckType.Default;
        }
        if (_effect != null) {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
            _effect = null;
        }
    }

    /// <summary>
    /// result is never set to true here, so every event still reaches the base handler after the
    /// hit-test switch.
    /// </summary>
    public override bool OnMessage(System.Object senderObj, BaseEvent evt) {
        bool result = false;

        switch (evt._commonEventType) {
            case CommonEventType.AnimationEvent:
                AnimationEvent aniEvt = evt as AnimationEvent;
                switch (aniEvt._AniEventType) {
                    case AnimationEventType.MovingStart:
                        // Only Purple Gusano
                        var purpleWorm = _owner as PurpleWorm;
                        if (purpleWorm != null) {
                            purpleWorm._CheckType = PurpleWorm.CheckType.DoubleCircle;
                        }

                        var obdeniaPurpleWorm = _owner as ObdeniaPurpleWorm;
                        if (obdeniaPurpleWorm != null) {
                            obdeniaPurpleWorm._CheckType = ObdeniaPurpleWorm.CheckType.DoubleCircle;
                        }
                        break;
                    case AnimationEventType.MovingEnd:
                        // Only Purple Gusano
                        var purpleWorm2 = _owner as PurpleWorm;
                        if (purpleWorm2 != null) {
                            purpleWorm2._CheckType = PurpleWorm.CheckType.Default;
                        }

                        var obdeniaPurpleWorm2 = _owner as ObdeniaPurpleWorm;
                        if (obdeniaPurpleWorm2 != null) {
                            obdeniaPurpleWorm2._CheckType = ObdeniaPurpleWorm.CheckType.Default;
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
