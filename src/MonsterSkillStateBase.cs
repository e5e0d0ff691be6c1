/*
 * Base state for a monster skill. It stops and faces the target, optionally waits a start delay in
 * idle, plays the skill clip once and ends when the clip stops. Skill data arrives through
 * SetActionValue, and a per-skill cooldown entry is kept in the owner's _NpcCalculateValus under
 * the runtime type name. A separate target delay runs alongside and then shows a ground indicator.
 * On Leave it restarts the cooldown, resets the threat range and rolls the owner's
 * _AttackDelayTime for the following attack-delay state.
 */
using UnityEngine;
using System.Collections.Generic;
using Constants;

/// <summary>
/// 몬스터 타입별 이벤트 스테이트가 기본이 되는 클래스
/// </summary>
public class MonsterSkillStateBase : BaseMonsterState
{
    protected Constants.NpcSkillInfo _skillInfo = null;
    protected bool      _isBoss = false;
    protected float     _startDelay = 0f;
    protected float     _targetDelay = 0f;
    protected bool      _checkStartDelay = false;
    protected bool      _checkTargetDelay = false;
    /// <summary>
    /// Holds the runtime type name, so each subclass gets its own cooldown entry while instances of
    /// one class on the same owner share it.
    /// </summary>
    protected string    _typeName   = string.Empty;                // 자식스팬
    protected List<BuffEvent> _BuffEvents = new List<BuffEvent>();
    /// <summary>
    /// The most recently created indicator, removed in Leave if still referenced.
    /// </summary>
    private SimpleEffect _indicator;

    public MonsterSkillStateBase(MonsterRootBase owner) : base(owner) { _typeName = this.GetType().ToString(); }

    public void SetBoss( bool boss = false )
    {
        this._isBoss = boss;
    }

    public List<BuffEvent> GetBuffEvents()
    {
        return _BuffEvents;
    }

    protected void ResetCoolTime()
    {
        if( _owner._NpcCalculateValus.ContainsKey( _typeName ) )
        {
            // Refills the cooldown to the skill's full value. IsAbleChange then refuses this state
            // until the value drops to zero or below.
            _owner._NpcCalculateValus[_typeName]._CurSkillCoolTime = _skillInfo._SkillCoolTime;
        }
    }

    protected void SetDelayTime()
    {
        // Unity's float Random.Range includes both ends, so min 1 and max 2 yields any delay from
        // 1 to 2 seconds.
        _owner._AttackDelayTime = UnityEngine.Random.Range(_skillInfo._SkillAtferDelayMin, _skillInfo._SkillAtferDelayMax);
    }

    public override void SetActionValue(params object[] args)
    {
        if (args[0] is float)
        {
            // A positive float sets the threat list range, scaled by 0.01. Zero or a negative
            // value is ignored.
            if ((float)args[0] > 0f)
                _owner._ThreatLevelList.SetRange((float)args[0] * 0.01f);
        }
        else
        {
            bool isNew = false;

            for( int i = 0; i < args.Length; i++ )
            {
                // When several skill infos are passed, the last one wins.
                if ( args[i] is Constants.NpcSkillInfo )
                {
                    if (this._skillInfo == null)
                    {
                        isNew = true;
                    }

                    this._skillInfo = (Constants.NpcSkillInfo)args[i];
                }

                if ( args[i] is List<BuffEvent> )
                {
                    this._BuffEvents = (List<BuffEvent>)args[i];
                }
            }

            // A cooldown entry is added only the first time skill info is set, and only if the
            // owner has none for this type, so Add is never called with an existing key.
            if( isNew && this._skillInfo != null && !_owner._NpcCalculateValus.ContainsKey(this._typeName) )
            {
                Constants.NpcCalculateValus tmp_NpcCalVal = new Constants.NpcCalculateValus();
                _owner._NpcCalculateValus.Add(this._typeName, tmp_NpcCalVal);
            }
        }
    }

    /// <summary>
    /// No entry means no cooldown was ever registered, so the state is always allowed.
    /// </summary>
    public override bool IsAbleChange()
    {
        if (_owner._NpcCalculateValus.ContainsKey(_typeName))
        {
            if ( _owner._NpcCalculateValus[_typeName]._CurSkillCoolTime > 0f )
                return false;
        }

        return true;
    }

    public override void Enter()
    {
        _owner._MoveController.Stop();
        _owner._NavAgentController.Stop(false);

        // 대상의 소멸에 의해 --> 다른 행동을 한다.
        if (_owner._TargetObject == null)
        {
            // Returning here also skips the target-delay setup below.
            _owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
            return;
        }

        _owner.transform.LookAt(_owner._TargetObject.transform);

        // 대기시간이 존재하면 대기
        if (_skillInfo == null || _skillInfo._startDelay <= 0)
        {
            this.StartSkillAnimation();
        }
        else
        {
            _checkStartDelay = true;
            // The delay shrinks with attack speed: 1.0 s at _AtkSpeed 1.25 becomes 0.8 s. A speed
            // of zero or less keeps the raw value.
            _startDelay = _owner._AtkSpeed > 0f ? _skillInfo._startDelay / _owner._AtkSpeed : _skillInfo._startDelay;
            _owner._AnimationController.Play(_owner.GetIdleAnimationName(), WrapMode.Loop, false);
        }

        // The target delay is read only when skill info is set.
        _checkTargetDelay = _skillInfo != null;
        _targetDelay = _skillInfo != null ? _skillInfo._targetDelay : 0f;
        // The target delay is scaled the same way as the start delay.
        if (_targetDelay > 0f && _owner._AtkSpeed > 0f)
            _targetDelay = _skillInfo._targetDelay / _owner._AtkSpeed;
    }
    public virtual void TargetDelayAfterAction()
    {
        this.MakeIndicator();
    }


    public void UpdateTargetDelay() {
        // Fires once, when the countdown crosses zero: the flag clears, the owner faces the target
        // and TargetDelayAfterAction runs. A target delay of zero fires on the first Update.
        if (_checkTargetDelay) {
            _targetDelay -= Time.deltaTime;
            if (_targetDelay <= 0) {
                _checkTargetDelay = false;

                // 대상을 바라본다.
                if( _owner._TargetObject != null )
                    _owner.transform.LookAt(_owner._TargetObject.transform);

                this.TargetDelayAfterAction();
                
            }
        }
    }

    public virtual string GetSkillAnimationName()
    {
        return string.Empty;
    }
    /// <summary>
    /// Without a target, no clip is started.
    /// </summary>
    public virtual void StartSkillAnimation()
    {
        // 대상을 바라본다.
        if (_owner._TargetObject != null)
        {
            _owner._MoveController.Stop();

            if ( _owner._AtkSpeed > 0f )
                _owner._AnimationController.Play(GetSkillAnimationName(), _owner._AtkSpeed, WrapMode.Once, false);
            else
                _owner._AnimationController.Play(GetSkillAnimationName(), WrapMode.Once, false);
        }
    }
    /// <summary>
    /// Called only while _checkStartDelay is set. When the delay expires it starts the skill clip,
    /// and the end-of-skill check resumes on the next frame.
    /// </summary>
    public void UpdateDelay()
    {
        _startDelay -= Time.deltaTime;

        if (_startDelay <= 0f)
        {
            _checkStartDelay = false;
            this.StartSkillAnimation();
        }
    }

    public override void Update()
    {
        // Runs before the start-delay branch, so the target delay counts down even while the skill
        // is waiting to start.
        this.UpdateTargetDelay();

        // 시작 지연
        if (_checkStartDelay)
        {
            UpdateDelay();
        }
        else
        {
            // 스킬종료
            if (_owner._AnimationController._IsPlaying == false)
            {
                _owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
            }
        }
    }

    /// <summary>
    /// Handles only owner-anchored and target-anchored types. Self types go through
    /// MakeSelfIndicator, and PositionBase goes through its overload that takes a position.
    /// </summary>
    public void MakeIndicator()
    {
        Constants.MonsterSkillIndicatorInfo indicatorInfo = this.GetIndicatorInfo();
        if (indicatorInfo == null)
            return;

        if (indicatorInfo._resKey > 0 )
        {
            Vector3 position = Vector3.zero;
            Vector3 forward = Vector3.zero;

            if (indicatorInfo._targetType == Constants.MonsterSkillIndicatorType.TargetOwnerBase)
            {
                if (_owner._TargetObject == null)
                    return;

                position    = _owner._TargetObject.transform.position;
                forward     = _owner._TargetObject.transform.forward;
            }
            else if (indicatorInfo._targetType == MonsterSkillIndicatorType.OwnerBase)
            {
                position    = _owner.transform.position;
                forward     = _owner.transform.forward;
            }
            else
            {
                return;
            }

            this.MakeIndicator(indicatorInfo._resKey, position, forward, indicatorInfo._offset, indicatorInfo._displayTime, indicatorInfo._scaleX, indicatorInfo._scaleY);
        }
    }
    
    public Constants.MonsterSkillIndicatorInfo GetIndicatorInfo()
    {
        // Requires _skillInfo to be set. A key of zero or less means the skill has no indicator
        // and null is returned.
        int indicatorKey = this._skillInfo._indicator_key;
        if ( indicatorKey > 0 )
        {
            return new Constants.MonsterSkillIndicatorInfo
            {
                _resKey         = indicatorKey,
                _offset         = this._skillInfo._indicator_offset,
                _displayTime    = this._skillInfo._indicator_time,
                _scaleX         = this._skillInfo._indicator_scaleX,
                _scaleY         = this._skillInfo._indicator_scaleY,
                _targetType     = (MonsterSkillIndicatorType)this._skillInfo._indicator_target,
            };
        }

        return null;
    }

    public void MakeSelfIndicator()
    {
        Constants.MonsterSkillIndicatorInfo indicatorInfo = this.GetIndicatorInfo();
        if (indicatorInfo == null)
            return;

        if (indicatorInfo._resKey > 0)
        {
            Vector3 position = Vector3.zero;
            Vector3 forward = Vector3.zero;

            if (indicatorInfo._targetType == Constants.MonsterSkillIndicatorType.SelfOwnerBase)
            {
                position = _owner.transform.position;
                forward = _owner.transform.forward;
            }
            else if (indicatorInfo._targetType == MonsterSkillIndicatorType.SelfTargetOwnerBase)
            {
                if (_owner._TargetObject == null)
                    return;

                position    = _owner._TargetObject.transform.position;
                forward     = _owner._TargetObject.transform.forward;
            }
            else
            {
                return;
            }

            this.MakeIndicator(indicatorInfo._resKey, position, forward, indicatorInfo._offset, indicatorInfo._displayTime, indicatorInfo._scaleX, indicatorInfo._scaleY);
        }
    }

    public void MakeSelfIndicator(Vector3 targetPosition, Vector3 targetForward)
    {
        Constants.MonsterSkillIndicatorInfo indicatorInfo = this.GetIndicatorInfo();
        if (indicatorInfo == null)
            return;

        // Only PositionBase indicators use the position and facing the caller supplies.
        if (indicatorInfo._resKey > 0 && indicatorInfo._targetType == Constants.MonsterSkillIndicatorType.PositionBase)
        {
            this.MakeIndicator(indicatorInfo._resKey, targetPosition, targetForward, indicatorInfo._offset, indicatorInfo._displayTime, indicatorInfo._scaleX, indicatorInfo._scaleY);
        }
    }

    private void MakeIndicator(int indicatorKey, Vector3 position, Vector3 forward, float offset, float displayTime, float scaleX, float scaleY)
    {
        // A display time of zero or less shows nothing.
        if( displayTime <= 0f )
            return;

        _indicator = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(indicatorKey, "AssetBundleCacheAutoDelete", ((EffectManager)SingletonGameObjectBase<EffectManager>.Instance).transform, null);
        if (_indicator != null)
        {
            _indicator.transform.position = position;
            _indicator.transform.forward = forward;
            // The offset is in hundredths of a unit along the placed forward, so 150 moves the
            // effect 1.5 units ahead.
            _indicator.transform.position += _indicator.transform.forward * (offset * 0.01f);

            Vector3 scale = _indicator.transform.localScale;
            scale.x *= scaleX;
            // scaleY stretches local z, which is the indicator's depth along its forward.
            scale.z *= scaleY;
            _indicator.transform.localScale = scale;

            // The effect removes itself after displayTime seconds.
            _indicator.SelfDestroy(displayTime);
        }
    }

    /// <summary>
    /// 이벤트 수신후 공격자에게 파동을 전파한다.
    /// </summary>
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool bProcess = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                var animEvt = evt as AnimationEvent;

                switch (animEvt._AniEventType)
                {
                    case AnimationEventType.Attack:
                        // 스킬 버프패킷을 생성해서 보내준다.
                        List<BuffEvent> buffEvents = GameUtil.CloneBuffList(this._BuffEvents);

                        // The clone, not _BuffEvents itself, is handed to SetSendBuffEvents and
                        // then to AutoDistributionBuffs.
                        _owner.SetSendBuffEvents(buffEvents);

                        // 버프분배.
                        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEvents);

                        bProcess = true;
                        break;
                }

                break;
        }

        return bProcess;
    }

    public override void Leave()
    {
        this.ResetCoolTime();
        // Called with no argument, replacing any range set through SetActionValue.
        _owner._ThreatLevelList.SetRange();
        _owner._AnimationController.Stop();
        // Rolls the next post-skill wait into _AttackDelayTime, which MonsterAttackDelayState
        // reads to decide when to leave.
        SetDelayTime();

        // 나갈때 인디케이터 삭제
        if (_indicator != null)
        {
            // The effect is deleted by its hash code, and the reference is then cleared so a later
            // Leave does not repeat the deletion.
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_indicator.GetHashCode());
            _indicator = null;
        }
    }
}
