/*
 * Plays one hit of a network puppet assassin's basic combo and applies its damage locally. Enter
 * clears the previous attack effect, stops movement, resets per-hit values, then plays the clip
 * and effect chosen by the owner's current attack count. Attack animation events search for
 * targets per damage buff. When any target is a shattering object, they freeze the clip for a
 * short hit-stop, which Update lifts once the puppet's spasticity time runs out. The buffs are
 * then distributed from a combo-dependent origin. In PVP the Attack event is swallowed without
 * applying damage.
 */
using UnityEngine;
using System.Collections.Generic;


public class P2PPuppetAssassinAttackState : P2PPuppetPlayerAttackState
{
    /// <summary>
    /// Remaining clip time set in Enter; Update lowers it only while no hit-stop is active and the
    /// clip is moving.
    /// </summary>
    protected float _attackAniTime = 0f;
    protected bool _isResetCount = true;

    /// <summary>
    /// True while this state's own hit-stop is active. It keeps a second shattering hit in the same
    /// swing from restarting the freeze, and tells Update to restore the clip speed.
    /// </summary>
    protected bool _isSpasticity = false;
    protected float _addForce = 0f;
    /// <summary>
    /// Puppet component on the owner, holding the spasticity timer, animation controller and attack
    /// damage data used by the hit logic.
    /// </summary>
    protected P2PPuppetAssassin _AssassinRoot;

    /// <summary>
    /// Owner cast to AssassinBase for attack effects and the attack count; null if the owner is not
    /// an AssassinBase.
    /// </summary>
    protected AssassinBase _Assassin;

    public P2PPuppetAssassinAttackState(P2PPuppetStateHandler handler)
        : base(handler)
    {
        if (_Assassin == null)
        {
            _Assassin = _handler._Owner as AssassinBase;
        }

        _AssassinRoot = _handler._Owner.GetComponent<P2PPuppetAssassin>();
    }

    /// <summary>
    /// Expects at least one argument. Only a bool first argument is stored; any other type leaves
    /// the flag unchanged. Enter's ResetValue sets the flag back to true.
    /// </summary>
    public override void SetActionValue(params object[] args)
    {
        if (args[0] is bool)
            _isResetCount = (bool)args[0];
    }

    private void ResetValue()
    {
        // Clears the puppet's next-attack flag together with this state's per-hit values, ready
        // for a new swing.
        _AssassinRoot._isNextAttack = false;
        _attackAniTime = 0;
        _isSpasticity = false;
        _isResetCount = true;
        _addForce = 0;
    }


    public override void Enter()
    {
        base.Enter();

        // Any effect from a previous hit is cleared before the new one is attached.
        _Assassin.ResetAttackEffect();

        _Assassin._MoveController.Stop();

        ResetValue();

        // Count 3 gives effect key default2 and clip attack_003, the same naming the auto-battle
        // attack state uses.
        _Assassin.SetAttackEffect(SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_Assassin.GetEffectPathKey("default" + (_Assassin._CurAttackCount - 1).ToString()), "AssetBundleCacheAutoDelete", _Assassin.transform));
        _attackAniTime = _Assassin._AnimationController.Play("attack_" + _Assassin._CurAttackCount.ToString("000"), _Assassin._AtkSpeed, WrapMode.Once, false);
    }


    public override void Update()
    {
        base.Update();




        // Hit-stop ends when the spasticity timer reaches zero. The clip returns to attack speed,
        // and the flag clears so a later shattering hit can freeze it again.
        if (_isSpasticity && _AssassinRoot._SpasticityTime <= 0f)
        {
            _isSpasticity = false;
            _AssassinRoot._AnimationController.SetCureentClipSpeed(_AssassinRoot._AtkSpeed);
        }

        // A frozen clip does not use up attack time, so frozen frames are not counted as real
        // time.
        if (_AssassinRoot._SpasticityTime <= 0f && _attackAniTime > 0f && _AssassinRoot._AnimationController.GetAnimaionSpeed() > 0f)
        {
            // 경직의 영향을 받아 애니메이션 스피드가 바뀔 경우엔 따로 modify
            _attackAniTime -= Time.deltaTime;
        }
    }



    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        // A null event is rejected before the type switch reads it.
        if (evt == null) return false;

        bool isProc = false;
        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent aniEvt = evt as AnimationEvent;
                    switch (aniEvt._AniEventType)
                    {
                        case AnimationEventType.Attack:
                            {
                                // In PVP the hit is consumed without any target search or damage,
                                // and the base state never sees it.
                                if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.PVP)
                                {
                                    return true;
                                }


                              
                                // 현재 보유중인 버프 이벤트.
                                List<BuffEvent> curBuffEvents = _AssassinRoot.GetAttackDamage(aniEvt._KeyIndex);

                                for (int i = 0; i < curBuffEvents.Count; i++)
                                {
                                    BuffEvent curEvent = curBuffEvents[i];

                                    // Only damage buffs take part in the shattering-object check;
                                    // other buffs are distributed without it.
                                    if (Buff.IsDamageBuff(curEvent._BuffCode))
                                    {
                                        List<ObjectBase> targetList = null;

                                        // The search origin depends on the combo. Combos 1, 2 and
                                        // 4 start 0.01 behind the owner. Combos 5 and 6 start 0.4
                                        // of the buff's reach behind, so reach 0.2 gives 0.08. Any
                                        // other key uses the buff's default search.
                                        switch (aniEvt._KeyIndex)
                                        {
                                            case (int)AttackDefault.Combo1:
                                            case (int)AttackDefault.Combo2:
                                            case (int)AttackDefault.Combo4:
                                                targetList = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(curEvent, _AssassinRoot.transform.position - (_AssassinRoot.transform.forward * 1f * 0.01f), _AssassinRoot.transform.forward);
                                                break;
                                            case (int)AttackDefault.Combo5:
                                            case (int)AttackDefault.Combo6:
                                                targetList = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(curEvent, _AssassinRoot.transform.position - (_AssassinRoot.transform.forward * curEvent._BuffReach * 0.4f), _AssassinRoot.transform.forward);
                                                break;
                                            default:
                                                targetList = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(curEvent);
                                                break;
                                        }


                                        // Stops at the first target that implements
                                        // IShatteringObject.
                                        bool shatteringObject = false;
                                        for (int targetIdx = 0; targetIdx < targetList.Count; targetIdx++)
                                        {
                                            ObjectBase fetchObj = targetList[targetIdx];
                                            if (fetchObj is IShatteringObject)
                                            {
                                                shatteringObject = true;
                                                break;
                                            }
                                        }

                                        // One hit-stop per swing: the spasticity time becomes
                                        // ObjectSpasticityTime (0.08) and the clip speed 0, until
                                        // Update sees the timer at zero.
                                        if (shatteringObject && !_isSpasticity)
                                        {
                                            _isSpasticity = true;
                                            _AssassinRoot._SpasticityTime = Constants.AssassinDefaultAttack.ObjectSpasticityTime;
                                            _AssassinRoot._AnimationController.SetCureentClipSpeed(0f);
                                        }
                                    }
                                }

                                // Distribution uses the same origin as the search for combos 1, 2
                                // and 4. For combos 5 and 6 it starts half the reach behind the
                                // owner, so reach 0.2 gives 0.1. Other keys distribute the whole
                                // list with default placement.
                                switch (aniEvt._KeyIndex)
                                {
                                    case (int)AttackDefault.Combo1:
                                    case (int)AttackDefault.Combo2:
                                    case (int)AttackDefault.Combo4:
                                    {
                                        for (int i = 0; i < curBuffEvents.Count; i++)
                                        {
                                            SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuff(curBuffEvents[i], _AssassinRoot.transform.position - (_AssassinRoot.transform.forward * 1f * 0.01f), _AssassinRoot.transform.forward);
                                        }
                                        break;
                                    }
                                    case (int)AttackDefault.Combo5:
                                    case (int)AttackDefault.Combo6:
                                    {
                                        for (int i = 0; i < curBuffEvents.Count; i++)
                                        {
                                            SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuff(curBuffEvents[i], _AssassinRoot.transform.position - (_AssassinRoot.transform.forward * curBuffEvents[i]._BuffReach * 0.5f), _AssassinRoot.transform.forward);
                                        }
                                        break;
                                    }
                                    default:
                                        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(curBuffEvents);
                                        break;
                                }

                                isProc = true;
                                break;
                            }
                        default:
                            break;
                    }
                    break;
                }
            default:
                break;
        }

        // Unhandled events, including every non-Attack animation event, fall back to the base
        // attack state.
        if (!isProc)
            return base.OnMessage(senderObj, evt);

        return isProc;
    }

    public override void Leave()
    {
        // Stops any movement begun during the swing before the base state's cleanup.
        _AssassinRoot._MoveController.Stop();

        base.Leave();
    }
}
