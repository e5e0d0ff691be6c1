/*
 * Plays one hit of the assassin's auto-battle combo chain. Enter picks the clip and effect from
 * the owner's current attack count. Update counts the clip time down, then hands control to the
 * attack delay state or, after the final hit, to the after-idle state. Attack animation events
 * raise the owner's count once per entry and distribute that hit's damage buffs. Leave opens a 0.5
 * combo-allow window, and Enter restarts at hit 1 only when the owner's combo-allow time has run
 * out.
 */
using UnityEngine;

public class AutoBattleAssassinAttackState : AutoBattlePlayerStateBase
{
    protected float _attackAniTime = 0;
    protected bool _isLastCombo = false;
    protected bool _isAddCount = false;

    /// <summary>
    /// Set once in the constructor from the owner; null when the owner is not an AssassinBase.
    /// </summary>
    protected AssassinBase _Assassin;

    public AutoBattleAssassinAttackState(Player owner)
        : base(owner)
    {
        if (_Assassin == null)
        {
            _Assassin = _owner as AssassinBase;
        }
    }

    protected void ReSetValue()
    {
        _attackAniTime = 0;
        _isAddCount = false;
        _isLastCombo = false;
    }

    public override void Enter()
    {
        base.Enter();
        // An expired combo-allow window restarts the chain at hit 1; otherwise the count kept on
        // the owner, raised by Attack events, picks the next hit.
        if (_owner._AllowComboTime <= 0)
        {
            _owner._CurAttackCount = 1;
            _isLastCombo = false;
        }

        ReSetValue();

        // Reaching the owner's maximum count marks this hit as the finisher, which later routes
        // Update to the after-idle state instead of the delay state.
        if (_owner._CurAttackCount == _owner._MaxAttackCount)
        {
            _isLastCombo = true;
        }

        // Effect keys are zero-based while clip names are one-based and three digits: count 2
        // gives effect key default1 and clip attack_002.
        _Assassin.SetAttackEffect(SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("default" + (_owner._CurAttackCount - 1).ToString()), "AssetBundleCacheAutoDelete", _owner.transform));
        _attackAniTime = _owner._AnimationController.Play("attack_" + _owner._CurAttackCount.ToString("000"), _owner._AtkSpeed, WrapMode.Once, false);

        // Only heroes and AI heroes get a combo window, bounded by clip time minus the
        // before-allow time and clip time plus the after-allow time; a 1.0 clip with 0.2 and 0.3
        // gives 0.8 and 1.3, and 1.3 is also the next combo time.
        if (_owner.IsHero() || _owner.IsAIHero())
        {
            // Combo입력 받아줄 시간 셋팅.
            SingletonGameObjectBase<InputController>.Instance.StartInputAllowCheck(_attackAniTime - _owner._beforeComboAllowTime, _attackAniTime + _owner._afterComboAllowTime);
            _owner.SetNextComboTime(_attackAniTime + _owner._afterComboAllowTime);
        }


        // Uses the owner's own height for the look point, so the turn stays on the horizontal
        // plane.
        if (_owner._TargetObject != null)
        {
            _owner.transform.LookAt(new Vector3(_owner._TargetObject.transform.position.x, _owner.transform.position.y, _owner._TargetObject.transform.position.z));
        }
    }

    public override void Update()
    {
        base.Update();

        // The clip timer only runs while there is no spasticity time and the clip is playing, so a
        // hit-stop or a zero animation speed pauses it.
        if (_owner._SpasticityTime <= 0f)
        {
            if (_attackAniTime > 0)
            {
                if (_owner._AnimationController.GetAnimaionSpeed() > 0f)
                    _attackAniTime -= Time.deltaTime;
            }
            else
            {
                // When the timer reaches zero the state exits by itself: to after-idle after the
                // last hit, otherwise to attack delay.
                if (_isLastCombo)
                {
                    _owner.ChangeState(Constants.ObjectState.AutoPlayerAttackAfterIdle);
                }
                else
                {
                    _owner.ChangeState(Constants.ObjectState.AutoPlayerAttackDelay);
                }
            }
        }
    }

    public override void Leave()
    {
        // Opens a 0.5 combo-allow window on the owner; the next Enter checks this time before
        // deciding to restart at hit 1.
        _owner.SetAllowComboTime(0.5f);
        _Assassin.DeleteAttackEffect();

        _attackAniTime = 0;
        _owner._NavAgentController.Stop();
        base.Leave();
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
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
                                // Several Attack events can fire in one clip. The flag lets only
                                // the first raise the owner's count, while each event still
                                // distributes damage for its own key index.
                                if (!_isAddCount)
                                {
                                    _isAddCount = true;
                                    _owner.AddAttackCount(1);
                                }

                                SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(_owner.GetAttackDamage(aniEvt._KeyIndex));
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

        return isProc;
    }
}
