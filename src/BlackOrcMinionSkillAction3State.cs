/// <summary>
/// Minion skill 3 state. It plays the owner's clip for skill number 3 and creates the "atk03"
/// effect on the owner when the animation starts. On Leave it calls Stop(false) on the nav agent
/// and deletes that effect. On an Attack animation event it clones the state's buff list, hands the
/// copy both to the owner through SetSendBuffEvents and to ObjectManager.AutoDistributionBuffs, and
/// reports the event as handled. Because of the clone, _BuffEvents itself is passed to neither
/// call. Other events go to the base class.
/// </summary>
public class BlackOrcMinionSkillAction3State : MonsterSkillStateBase {
    protected SimpleEffect _attackEffect;

    public BlackOrcMinionSkillAction3State(MonsterRootBase owner): base(owner) {

    }

    public override string GetSkillAnimationName() {
        return _owner.GetSkillAnimationName(3);
    }

    public override void Enter() {
        base.Enter();
    }

    public override void StartSkillAnimation() {
        base.StartSkillAnimation();

        _attackEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("atk03"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform);
    }

    public override void Leave() {
        base.Leave();

        _owner._NavAgentController.Stop(false);

        if (_attackEffect != null) {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_attackEffect.GetHashCode());
            _attackEffect = null;
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt) {
        bool ret = false;
        
        switch (evt._commonEventType) {
            case CommonEventType.AnimationEvent:
            AnimationEvent aniEvent = evt as AnimationEvent;
            switch (aniEvent._AniEventType) {
                case AnimationEventType.Attack:
                var buffEvents = GameUtil.CloneBuffList(_BuffEvents);
                this._owner.SetSendBuffEvents(buffEvents);
                SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEvents, null, null);
                ret = true;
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
