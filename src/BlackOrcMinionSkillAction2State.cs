/*
 * Minion skill 2 state. It plays the owner's clip for skill number 2 and spawns visuals when
 * animation events arrive. A "clack" SpawnParticle event creates a particle at the owner and then
 * moves it under the ParticleManager object, so it no longer follows the owner. A "power"
 * SpawnEffect event creates an effect on the owner, raised slightly. Leave runs the base cleanup,
 * calls Stop(false) on the nav agent, and deletes whichever of the two visuals exist, clearing
 * their references. Events this state does not handle go to the base class.
 */
using UnityEngine;

public class BlackOrcMinionSkillAction2State : MonsterSkillStateBase {
    protected SimpleParticle _clackParticle;
    protected SimpleEffect _powerEffect;

    public BlackOrcMinionSkillAction2State(MonsterRootBase owner): base(owner) {

    }

    public override string GetSkillAnimationName() {
        return _owner.GetSkillAnimationName(2);
    }

    public override void Leave() {
        base.Leave();

        _owner._NavAgentController.Stop(false);

        // Each reference is set only if its event fired. Nulling it afterward keeps a later Leave
        // from deleting the same object again.
        if (_clackParticle != null) {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_clackParticle.GetHashCode(), 3f);
            _clackParticle = null;
        }

        if (_powerEffect != null) {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_powerEffect.GetHashCode());
            _powerEffect = null;
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt) {
        bool ret = false;
        
        switch (evt._commonEventType) {
            case CommonEventType.AnimationEvent:
            AnimationEvent aniEvent = evt as AnimationEvent;
            switch (aniEvent._AniEventType) {
                case AnimationEventType.SpawnParticle:
                // The key name is matched as given, so only a lower-case "clack" is handled here,
                // even though the path lookup lowercases it.
                switch (aniEvent._KeyName) {
                    case "clack":
                    _clackParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(
                        _owner.GetEffectPathKey(aniEvent._KeyName.ToLower()),
                        Constants.AssetCacheType.AssetBundleCacheAutoDelete,
                        _owner.transform);

                    // After reparenting, the particle keeps its world position but stops moving
                    // with the owner.
                    _clackParticle.transform.parent = SingletonGameObjectBase<ParticleManager>.Instance.gameObject.transform;
                    ret = true;
                    break;
                }
                break;
                case AnimationEventType.SpawnEffect:
                switch (aniEvent._KeyName.ToLower()) {
                    case "power":
                    _powerEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(aniEvent._KeyName.ToLower()), Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform);
                    // Raises the effect by 0.0015 on its local Y axis.
                    _powerEffect.transform.localPosition += new Vector3(0f, 0.0015f, 0f);
                    ret = true;
                    break;
                }
                break;
            }
            break;
        }

        // Unhandled events, including other key names, fall through to the base skill state.
        if (ret) {
            return ret;
        }
        return base.OnMessage(senderObj, evt);
    }
}
