/// <summary>
/// Minion skill 1 state. It plays the owner's clip for skill number 1, and for owners marked Elite
/// it turns on super armor when the animation starts. SpawnEffect events keyed "melee_1" or
/// "melee_2" are matched after ToLower and create the matching effect on the owner's transform,
/// storing it in its field. Other events go to the base class. Leave runs the base cleanup first,
/// then clears super armor whether or not it was set, calls Stop(false) on the nav agent, and
/// deletes whichever melee effects exist, nulling each reference.
/// </summary>
public class BlackOrcMinionSkillActionState : MonsterSkillStateBase {
    protected SimpleEffect _melee_1_effect;
    protected SimpleEffect _melee_2_effect;

    public BlackOrcMinionSkillActionState(MonsterRootBase owner): base(owner) {

    }

    public override string GetSkillAnimationName() {
        return _owner.GetSkillAnimationName(1);
    }

    public override void Enter() {
        base.Enter();
    }

    public override void StartSkillAnimation() {
        base.StartSkillAnimation();

        if (GameUtil.IsMarked((int)_owner._ExistType, (int)Constants.ActorExistType.Elite)) {
            _owner.SetSuperArmor(true);
        }
    }

    public override void Leave() {
        base.Leave();

        _owner.SetSuperArmor(false);

        _owner._NavAgentController.Stop(false);

        if (_melee_1_effect != null) {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_melee_1_effect.GetHashCode());
            _melee_1_effect = null;
        }

        if (_melee_2_effect != null) {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_melee_2_effect.GetHashCode());
            _melee_2_effect = null;
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt) {
        bool ret = false;
        
        switch (evt._commonEventType) {
            case CommonEventType.AnimationEvent:
            AnimationEvent aniEvent = evt as AnimationEvent;
            switch (aniEvent._AniEventType) {
                case AnimationEventType.SpawnEffect:
                switch (aniEvent._KeyName.ToLower()) {
                    case "melee_1":
                    _melee_1_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
                        _owner.GetEffectPathKey(aniEvent._KeyName.ToLower()),
                        Constants.AssetCacheType.AssetBundleCacheAutoDelete,
                        _owner.transform);
                    ret = true;
                    break;
                    case "melee_2":
                    _melee_2_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
                        _owner.GetEffectPathKey(aniEvent._KeyName.ToLower()),
                        Constants.AssetCacheType.AssetBundleCacheAutoDelete,
                        _owner.transform);
                    ret = true;
                    break;
                }
                break;
            }
            break;
        }

        if (ret) {
            return ret;
        }
        return base.OnMessage(senderObj, evt);
    }
}
