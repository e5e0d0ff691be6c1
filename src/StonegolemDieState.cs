/*
 * Runs the stone golem's death in one of two ways. If the skill flag is unset, it runs the base
 * death sequence and attaches three link effects to the neck and finger bones. If the flag is set,
 * it calls DieProcess instead. SetActionValue must be called before Enter for the flag to apply,
 * and nothing here clears it, so it keeps its last value. An animation event whose key contains
 * "detach" moves the link effects off the bones. Leave stops movement and deletes whichever link
 * effects exist.
 */
using UnityEngine;

public class StonegolemDieState : MonsterDieState
{
    /// <summary>
    /// Set only through SetActionValue and never cleared here, so it carries over between entries.
    /// </summary>
    private bool _useSkill;

    private SimpleEffect _link_NeckEffect;
    private SimpleEffect _link_L_FingerEffect;
    private SimpleEffect _link_R_FingerEffect;

    public StonegolemDieState(MonsterRootBase owner)
        : base(owner)
    {
    }

    /// <summary>
    /// Reads only args[0], and the flag keeps its previous value when that element is not a bool.
    /// An empty array makes the index access throw.
    /// </summary>
    public override void SetActionValue(params object[] args)
    {
        if (args[0] is bool)
        {
            _useSkill = (bool)args[0];
        }
    }

    public override void Enter()
    {
        if (_useSkill == false)
        {
            base.Enter();

            // The bones are looked up by name, and the link effects are created as their children,
            // so they follow the skeleton until a detach event.
            Transform neck = GameUtil.FindTransformByName(_owner.transform, "Bip001 Neck");
            Transform l_finger = GameUtil.FindTransformByName(_owner.transform, "Bip001 L Finger03");
            Transform r_finger = GameUtil.FindTransformByName(_owner.transform, "Bip001 R Finger03");

            _link_NeckEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("die_link"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, neck);
            _link_L_FingerEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("die_link_l"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, l_finger);
            _link_R_FingerEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("die_link_r"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, r_finger);
        }
        else
        {
            // On the skill path, base.Enter and the link effects are skipped, so the three effect
            // fields stay null and Leave has nothing to delete.
            DieProcess();
        }
    }

    public override void Leave()
    {
        base.Leave();
        _owner._MoveController.Stop();
        _owner._NavAgentController.Stop(false);

        if(_link_NeckEffect != null)
        {
            // Effects are deleted through the manager by their hash code. Each field is then
            // nulled, so a repeated Leave deletes nothing twice.
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_link_NeckEffect.GetHashCode());
            _link_NeckEffect = null;
        }

        if(_link_L_FingerEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_link_L_FingerEffect.GetHashCode());
            _link_L_FingerEffect = null;
        }

        if(_link_R_FingerEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_link_R_FingerEffect.GetHashCode());
            _link_R_FingerEffect = null;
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
                    case AnimationEventType.PlaySound:
                        _owner._ObjectAudioController.PlaySound(aniEvt);
                        result = true;
                        break;

                    case AnimationEventType.Other:
                        // Any key name containing "detach" matches. Each existing link effect is
                        // reparented under the effect manager's transform, detaching it from the
                        // bone it was created on.
                        if(aniEvt._KeyName.Contains("detach"))
                        {
                            if(_link_NeckEffect != null)
                            {
                                _link_NeckEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.transform);                                
                            }

                            if(_link_L_FingerEffect != null)
                            {
                                _link_L_FingerEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.transform);
                            }

                            if(_link_R_FingerEffect != null)
                            {
                                _link_R_FingerEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.transform);
                            }
                        }

                        // Every Other event is marked handled whether or not it contains "detach",
                        // so none of them reach the base OnMessage. Unmatched event types still
                        // fall through to the base.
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
