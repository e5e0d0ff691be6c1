/*
 * Runs the stone golem's third skill on the base skill flow, adding an attack effect when the
 * animation starts and deleting it in Leave. On each Attack animation event, it copies the skill's
 * buff events and registers the copy on the owner. The object manager then distributes them from a
 * point just behind the golem, along its forward direction.
 */
using System.Collections.Generic;
using UnityEngine;
using Constants;

public class StonegolemSkillAction3State : MonsterSkillStateBase
{
    // 성능개선
    protected SimpleEffect _attackEffect;

    // Constructor
    public StonegolemSkillAction3State(MonsterRootBase owner)
        : base(owner)
    {
    }

    // 애니메이션 이름 얻기.
    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(Constants.ActorSkillSlot.Skill3);
    }

    // 시작
    public override void Enter()
    {
        base.Enter();
    }

    public override void StartSkillAnimation()
    {
        base.StartSkillAnimation();
        _attackEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("attack_03"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform);
    }

    // 종료
    public override void Leave()
    {
        base.Leave();
        _owner._NavAgentController.Stop(false);

        if (_attackEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_attackEffect.GetHashCode());
            _attackEffect = null;
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool result = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:

                AnimationEvent aniEvt = evt as AnimationEvent;

                switch (aniEvt._AniEventType)
                {
                    case AnimationEventType.Attack:
                        List<BuffEvent> sendBuffEvents = GameUtil.CloneBuffList(_BuffEvents);
                        _owner.SetSendBuffEvents(sendBuffEvents);

                        // The attack origin sits 0.005 units behind the golem, along the negative
                        // forward axis, while the direction passed is the golem's forward.
                        Vector3 attackPoint = _owner.transform.position - _owner.transform.forward * 0.005f;
                        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(sendBuffEvents, attackPoint, _owner.transform.forward);

                        // Only Attack events are handled here; every other event reaches the base
                        // OnMessage.
                        result = true;

                        break;
                }

                break;
        }

        // 기본리턴
        if (result == true)
        {
            return result;
        }

        return base.OnMessage(senderObj, evt);
    }
}
