/*
 * Runs a two-stage dash skill for the archer. During the rush clip, Update sends itself an Attack
 * event every 0.05 s between StartAni and EndAni. Each event hits targets ahead and fills gaps
 * left by fast movement. After a MovingEnd event and an input inside the allowed window (or auto
 * play), ActiveLinkedSkill plays the "_b" clip and the kick effect, and the clip's Attack event
 * with key index 1 applies the kick buffs. Hero casts handle MP, input windows and highlighting
 * here; other owners go through the base entry, and Leave resets the shared fields.
 */
using UnityEngine;
using System.Collections.Generic;
using Constants;

public class ArrowRushOld : ArcherSkillBase, IHasLinkedSkill
{
    /// <summary>
    /// Interval in seconds between the self-sent Attack events during the rush.
    /// </summary>
    protected float _totalAttackTick = 0.05f;

    /// <summary>
    /// True between StartAni and EndAni of the rush; while true, Update fires timed Attack events.
    /// </summary>
    protected bool _attack;
    protected float _curAttackTick;

    /// <summary>
    /// 1 during the rush, 2 once the linked kick has started; Update only starts the kick while it
    /// is 1, so it cannot be triggered twice.
    /// </summary>
    protected int _atkCount = 1;

    /// <summary>
    /// Both must be true to start the kick: _nextInput comes from input during the allowed window
    /// or from auto play, and _nextMotion from the MovingEnd event.
    /// </summary>
    protected bool _nextInput;
    protected bool _nextMotion;
    protected bool _isHighLight;

    /// <summary>
    /// Seconds before the clip ends, at attack speed 1, when follow-up input is accepted; a 2 s
    /// clip at speed 1.4 opens the window at 2 − 0.7/1.4 = 1.5 s.
    /// </summary>
    protected float _inputAllowTime = 0.7f;

    /// <summary>
    /// False during a hero cast; IsUseAble checks MP only while it is true.
    /// </summary>
    protected bool _isStateEnd = true;

    protected SimpleEffect _skillEffect;
    protected SimpleEffect _kickEffect;

    /// <summary>
    /// Owner position saved at the end of each Update and in Enter; the rush compares it with the
    /// current position to find how far the archer moved since the last saved position.
    /// </summary>
    protected Vector3 _prevPosition;
    /// <summary>
    /// Targets hit by the latest kick, replaced by each kick's result.
    /// </summary>
    private List<ObjectBase> _hitTargetList;

    public ArrowRushOld()
    {
        _AnimationFileName = "skill05_001";
        _SkillCodeCount = 2;
    }

    public override void PrepareAssets()
    {
        switch (_effectLevel)
        {
            case 1:
                OBTARIX.Assets.Instance.AddSharingCombatAsset(565216);
                OBTARIX.Assets.Instance.AddSharingCombatAsset(565217);
                break;

            case 2:
                OBTARIX.Assets.Instance.AddSharingCombatAsset(565309);
                OBTARIX.Assets.Instance.AddSharingCombatAsset(565310);
                break;

            case 3:
                OBTARIX.Assets.Instance.AddSharingCombatAsset(565409);
                OBTARIX.Assets.Instance.AddSharingCombatAsset(565410);
                break;

            case 4:
                OBTARIX.Assets.Instance.AddSharingCombatAsset(565430);
                OBTARIX.Assets.Instance.AddSharingCombatAsset(565431);
                break;
        }

        OBTARIX.Assets.Instance.AddSharingCombatAsset(453822);
    }

    /// <summary>
    /// 스킬을 사용할 수 있는 상태인지 체크한다.
    /// -> 연계 중인 스킬을 재발동하지 않기위해서
    /// </summary>
    public override bool IsUseAble()
    {
        // The skill is blocked while cooldown remains.
        bool isUseAble = true;

        // 쿨타임 체크
        if (_RemainCoolTime > 0)
        {
            isUseAble = false;
        }

        // 마나 체크
        if (_isStateEnd && _NeedMp > System.Convert.ToInt32(_ownerRoot._CurrentMp))
        {
            // MP is checked only when no hero cast is running, so the follow-up does not need MP
            // again after the cost was paid in Enter.
            isUseAble = false;
        }

        return isUseAble;
    }

    /// <summary>
    /// 이펙트 프리로드
    /// </summary>
    public override void PreLoadEffects()
    {
        SimpleEffect se = null;
        se = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ArcherRoot.GetEffectPathKey("kick_lv" + _effectLevel), "AssetBundleCacheNoDelete");
        if (null != se)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(se.GetHashCode());
        }

        se = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ArcherRoot.GetEffectPathKey("skill_005_e_lv" + _effectLevel), "AssetBundleCacheNoDelete");
        if (null != se)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(se.GetHashCode());
        }
    }

    public override void Enter()
    {
        GameUtil.CheckUserSKillCritical(_ownerRoot, _MyCode, _SkillCodeCount);

        // 회피기 무적 시간
        float unbeatableTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode, "unbeatable");
        // Invincibility lasts the table's "unbeatable" time, shortened only when attack speed is
        // above 1: 0.6 s at speed 1.5 becomes 0.4 s, while at speed 0.8 it stays 0.6 s.
        if (unbeatableTime > 0)
        {
            float atkSpeed = _ArcherRoot._AtkSpeed;
            if (atkSpeed > 1f)
            {
                unbeatableTime = (unbeatableTime / (float)atkSpeed);
            }

            _ArcherRoot.SetInvincible(unbeatableTime);
        }

        if (_ownerRoot.IsHero())
        {
            CleanEffect();

            // Clip length at the current attack speed; the next-state check starts
            // _skillInputAllowTime before it ends and closes at twice its length.
            float animtime = _ownerRoot._AnimationController.GetClipPlayTime(_AnimationFileName) * (1.0f / _ownerRoot._AtkSpeed);

            StartInputCheckForNextState(animtime - _skillInputAllowTime, animtime * 2.0f);

            _ownerRoot.MoveInputProcess();

            if (false == SingletonGameObjectBase<FieldPlayManager>.Instance._IsNonNeedMp)
            {
                // MP is charged unless the field manager's _IsNonNeedMp flag is set.
                AddMp(-_NeedMp);
            }

            _ownerRoot._MoveController.Stop();

            float clipLength = _ownerRoot._AnimationController.Play(_AnimationFileName, _ownerRoot._AtkSpeed, WrapMode.Once, false);

            // Opens the follow-up input window; the time is measured from the value returned by
            // Play, not from animtime.
            SingletonGameObjectBase<InputController>.Instance.StartInputAllowCheck(clipLength - (_inputAllowTime / _ownerRoot._AtkSpeed), clipLength * 2);

            // Marks a hero cast as running until Leave, which turns IsUseAble's MP check off.
            _isStateEnd = false;

        }
        else
        {   // 아바타 및 AUTO
            base.Enter();
        }

        // 일반공격 몬스터에게 밀리지 않기
        if (_orgAvoidancePriority == -1)
        {
            // −1 means no original avoidance priority has been stored, so super armor and priority
            // 35 are applied and the current priority is saved only then.
            _ArcherRoot.SetSuperArmor(true);

            _DefaultAvoidancePriority = 35;
            _orgAvoidancePriority = _ArcherRoot._NavAgentController._Agent.avoidancePriority;
            _ArcherRoot._NavAgentController._Agent.avoidancePriority = _DefaultAvoidancePriority;
        }

        // Seeds the position so the first rush event compares with the starting point.
        _prevPosition = _ArcherRoot.transform.position;
    }

    public override void Leave()
    {
        base.Leave();

        // All rush and kick fields go back to their starting values, so the next Enter starts
        // again at the rush stage.
        _attack = false;
        _curAttackTick = 0.0f;
        _atkCount = 1;
        _nextInput = false;
        _nextMotion = false;
        _isHighLight = false;

        if (_skillEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_skillEffect.GetHashCode());
            _skillEffect = null;
        }

        if (_ownerRoot.IsHero())
        {
            // Hero casts get their cooldown and lose the highlight only here, after both stages
            // are over.
            SetCoolTime(1.0f);
            SetHighLightEffect(_isHighLight);
            _isStateEnd = true;
        }
    }

    //------------------------------------------------------
    // IHasLinkedSkill 인터페이스 구현
    public void ActiveLinkedSkill()
    {
        // Stopping _attack ends the rush's timed hits, and count 2 marks the kick stage.
        _attack = false;
        _atkCount = 2;
        _ownerRoot._AnimationController.Play(_AnimationFileName + "_b", _ownerRoot._AtkSpeed, WrapMode.Once, false);

        _kickEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ArcherRoot.GetEffectPathKey("kick_lv" + _effectLevel), "AssetBundleCacheNoDelete", _ArcherRoot.transform);
        // The kick effect removes itself after its clip.
        _kickEffect.SelfDestroy(_kickEffect.GetClipLength());

        _isHighLight = false;

        if (_ownerRoot.IsHero())
        {
            SetHighLightEffect(_isHighLight);
            // Heroes clear the highlight and report the linked skill to the network.
            NetProxy.PlayerProxy.LinkedSkill(_ownerRoot, _MyCode);
        }
    }

    public override void Update()
    {
        // Heroes, AI heroes and AI puppets run the input, kick and idle logic here; other
        // non-puppet owners use the base update, and puppets use neither.
        if (_ownerRoot.IsHero() || _ownerRoot.IsAIHero() || _ownerRoot.IsAIPuppet())
        {
            // During the rush the highlight turns on once, when the input controller first allows
            // input.
            if (_atkCount == 1 && !_isHighLight)
            {
                if (SingletonGameObjectBase<InputController>.Instance._IsInputAllow)
                {
                    _isHighLight = true;
                    SetHighLightEffect(_isHighLight);
                }
            }

            bool animCheckEnd = true;

            if (_atkCount == 1 && _nextInput && _nextMotion)
            {
                // Starting the kick skips the idle check this frame, since the old clip may just
                // have finished.
                animCheckEnd = false;
                // 연계 스킬 발동
                ActiveLinkedSkill();
            }

            if (animCheckEnd && !_ownerRoot._AnimationController._IsPlaying)
            {
                // && binds tighter than ||, so an AI hero or AI puppet always goes to
                // AutoPlayerIdle and a hero goes there only in auto play; other heroes go to
                // ActorIdle.
                if (_ownerRoot.IsHero() && SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto || _ownerRoot.IsAIHero() || _ownerRoot.IsAIPuppet())//? 이런 라인이 있어선 '안되긴'하는데........ㅠㅠ
                {
                    _ownerRoot.ChangeState(ObjectState.AutoPlayerIdle);
                }
                else
                {
                    _ownerRoot.ChangeState(ObjectState.ActorIdle);
                }
            }

            CheckSKillInput();
            UpdateStiff();
        }
        else if (!_ownerRoot.IsPuppet())
        {
            base.Update();
        }

        // This part runs for every owner, puppets included. A tick at zero fires at once and is
        // reset to 0.05 s, so the first event comes on the first frame after StartAni and later
        // ones about every three or four frames at 60 fps.
        if (_attack)
        {
            if (_curAttackTick > 0.0f)
            {
                _curAttackTick -= Time.deltaTime;
            }
            if (_curAttackTick <= 0.0f)
            {
                // The event has an empty key name, so OnMessage treats it as a rush hit unless its
                // key index is 1.
                _ArcherRoot.OnMessage(_ArcherRoot, new AnimationEvent(string.Empty, AnimationEventType.Attack));
                _curAttackTick = _totalAttackTick;
            }
        }

        // Saved after the timed hit, so the next hit measures movement from this point.
        _prevPosition = _ArcherRoot.transform.position;
    }

    /// <summary>
    /// OnMessage의 InputSkillEvent를 통해 INPUT 체크
    /// </summary>
    public override void InputAction()
    {
        // Input counts toward the kick only while the input controller allows it.
        if (SingletonGameObjectBase<InputController>.Instance._IsInputAllow)
        {
            _nextInput = true;
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isMsgProcessed = false;

        if (null != evt)
        {

            switch (evt._commonEventType)
            {
                case CommonEventType.InputActionEvent:
                    {
                        InputActionEvnet inputEvent = evt as InputActionEvnet;
                        // Only the hero reacts, and only to input for this skill's code.
                        if (inputEvent != null && _ownerRoot.IsHero() && _MyCode == inputEvent._actionCode)
                        {
                            InputAction();
                            isMsgProcessed = true;
                        }
                    }
                    break;
                case CommonEventType.AnimationEvent:
                    {
                        AnimationEvent animationEvent = evt as AnimationEvent;
                        switch (animationEvent._AniEventType)
                        {
                            case AnimationEventType.SpawnEffect:
                                {
                                    switch (animationEvent._KeyName.ToLower())
                                    {
                                        case "skill_005_e":
                                            {
                                                // The rush effect is created under the archer and
                                                // gets the archer as owner.
                                                _skillEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ArcherRoot.GetEffectPathKey("skill_005_e_lv" + _effectLevel), "AssetBundleCacheNoDelete", _ArcherRoot.transform);
                                                _skillEffect.SetOwner(_ArcherRoot);
                                                isMsgProcessed = true;
                                            }
                                            break;
                                    }
                                }
                                break;

                            case AnimationEventType.Attack:
                                {
                                    // Any key index other than 1 is a rush hit; index 1 is the
                                    // kick.
                                    if (animationEvent._KeyIndex != 1)
                                    {
                                        List<BuffEvent> buffEvents = GameUtil.CloneBuffList(_BuffEvents);

                                        // 오우스트 정보를 가져옴
                                        for (int i = 0; i < buffEvents.Count; i++)
                                        {
                                            //오우스트 버프일때만
                                            if (buffEvents[i]._BuffCode == 330130014)
                                            {
                                                //획득한 오브가 있을때만 적용
                                                if (_oustInfo != null && _oustInfo[1] > 0)
                                                {
                                                    // For the matching buff code, the values from
                                                    // _oustInfo are used only when _oustInfo[1] is above
                                                    // 0: [0] becomes the buff value and [1] its total
                                                    // time.
                                                    buffEvents[i]._BuffValue = _oustInfo[0];
                                                    buffEvents[i]._BuffTotalTime = _oustInfo[1];
                                                }
                                            }
                                        }

                                        this.SetDamageValue(buffEvents);

                                        // 달리는 중간 이펙트들에 Hit할 목표 캐릭터
                                        Vector3 source = _ArcherRoot.transform.position + _ArcherRoot.transform.forward * 0.02f;
                                        // Main search starts 0.02 ahead of the archer, facing the
                                        // owner's forward direction.
                                        List<ObjectBase> hitTargetList = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(buffEvents, source, _owner.transform.forward);

                                        // 캐릭터 속도를 비교해 이펙트 사이의 추가 타겟을 구함
                                        float maxDistacene = 0.0f;
                                        // The largest buff scope is the step size for filling gaps
                                        // behind the archer.
                                        for (int i = 0, icount = buffEvents.Count; i < icount; ++i)
                                        {
                                            if (buffEvents[i]._BuffScope > maxDistacene)
                                            {
                                                maxDistacene = buffEvents[i]._BuffScope;
                                            }
                                        }

                                        // If the archer moved farther than one scope since the
                                        // last saved position, extra searches step backward until
                                        // they pass that distance: scope 1 and distance 2.5 search
                                        // at 1, 2 and 3 behind, stopping after 3.
                                        float distance = Vector3.Distance(_ArcherRoot.transform.position, _prevPosition);
                                        if (maxDistacene > 0.0f && distance > maxDistacene)
                                        {
                                            float accumDistnace = 0f;
                                            while (true)
                                            {
                                                accumDistnace += maxDistacene;
                                                List<ObjectBase> hitExtraTargetList = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(buffEvents, source - (_ArcherRoot.transform.forward * accumDistnace), _owner.transform.forward);

                                                for (int i = 0; i < hitExtraTargetList.Count; i++)
                                                {
                                                    // Extra targets are merged without duplicates, so a
                                                    // target gets this event's buffs only once.
                                                    if (!hitTargetList.Contains(hitExtraTargetList[i]))
                                                    {
                                                        hitTargetList.Add(hitExtraTargetList[i]);
                                                    }
                                                }

                                                if (accumDistnace > distance)
                                                {
                                                    break;
                                                }
                                            }
                                        }

                                        // All targets found are hit; nothing here stops the same
                                        // target being hit again by later rush events.
                                        SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvents(hitTargetList, buffEvents);

                                        if (hitTargetList.Count > 0)
                                        {
                                            PlayHittingSense();
                                        }
                                    }
                                    else
                                    {
                                        // 킥 공격 
                                        List<BuffEvent> buffEvents = GameUtil.GetBuffs(_MyCode + 100, _ArcherRoot);

                                        // Kick buffs are read fresh from the skill code plus 100,
                                        // then distributed automatically from the archer's
                                        // position toward the owner's forward direction.
                                        this.SetDamageValue(buffEvents);
                                        Vector3 source = _ArcherRoot.transform.position;
                                        if (_hitTargetList == null)
                                        {
                                            _hitTargetList = new List<ObjectBase>();
                                        }
                                        _hitTargetList = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEvents, source, _owner.transform.forward);
                                        if (_hitTargetList.Count > 0)
                                        {
                                            PlayHittingSense();
                                        }
                                    }
                                    isMsgProcessed = true;
                                }
                                break;

                            case AnimationEventType.StartAni:
                                {
                                    _attack = true;
                                    isMsgProcessed = true;
                                }
                                break;

                            case AnimationEventType.EndAni:
                                {
                                    _attack = false;
                                    isMsgProcessed = true;
                                }
                                break;

                            case AnimationEventType.MovingEnd:
                                {
                                    // The rush movement has ended, so the kick may start once
                                    // input is present; auto play supplies that input itself.
                                    _nextMotion = true;

                                    if (SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto)
                                    {
                                        _nextInput = true;
                                    }
                                    isMsgProcessed = true;
                                }
                                break;
                        }
                    }
                    break;
            }
        }

        if (false == isMsgProcessed)
        {
            // Events not handled here go to the base skill.
            return base.OnMessage(senderObj, evt);
        }

        return isMsgProcessed;
    }
}
