/*
 * Runs the stone golem's self-destruct skill in Start, Loop and End phases, driven by Update after
 * the base class's delays. The start animation plays once. The loop then plays with a loop effect
 * for just over 1.5 seconds, followed by the end animation and effect. When the end animation
 * finishes, the nav agent is disabled and the state forces ActorDie. Attack events send cloned
 * buff events through the object manager with no position given. DieProcess holds the kill
 * bookkeeping: buff cleanup, removal from the object manager, the HP bar, drops, experience and
 * aggro reset.
 */
using System.Collections.Generic;
using UnityEngine;
using Constants;
using OBTARIX;

public class StonegolemSkillAction4State : MonsterSkillStateBase
{
    // 상태
    protected enum State
    {
        /// <summary>
        /// In None, Update's switch does nothing. This is the initial value and is set again after
        /// the end animation.
        /// </summary>
        None,
        Start,
        Loop,
        End,
    }

    // 상태 변수
    protected State _state = State.None;

    // 시간
    protected float _runTime;
    /// <summary>
    /// UpdateLoop adds deltaTime while _runTime is at or under this value, so the loop ends on the
    /// first frame after it passes 1.5.
    /// </summary>
    protected float _maxRunTime = 1.5f;

    // 이펙트 
    protected SimpleEffect _loopEffect;
    protected SimpleEffect _endEffect;

    // Constructor
    public StonegolemSkillAction4State(MonsterRootBase owner)
        : base(owner)
    {
    }

    // 애니메이션 이름 얻기.
    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(Constants.ActorSkillSlot.Skill4);
    }

    // 시작
    public override void Enter()
    {
        base.Enter();
    }

    public override void StartSkillAnimation()
    {
        // Resetting _runTime here gives each use of the skill the full loop duration. No start
        // effect is created for this skill.
        _owner._MoveController.Stop();
        _owner._NavAgentController.Stop(false);

        _state = State.Start;
        _owner._AnimationController.Play(GetSkillAnimationName() + "_start", WrapMode.Once);
        _runTime = 0.0f;
    }

    // 자체폭발 사용
    public void DieProcess()
    {        
        // Stops both normal movement and outside-force movement before the kill is processed.
        _owner._MoveController.Stop();
        _owner._MoveController.StopOutsideForceMoveID();

        // 넉백 걸려있을 경우 강제로 변경
        foreach(Buff buff in _owner.GetBuffs(330130010))
        {
            // Every buff returned for that code is flagged finished rather than removed from the
            // owner.
            buff._IsFinished = true;
        }

        if(_owner._NavAgentController != null)
        {
            // With a zero radius and no obstacle avoidance, the dying agent no longer pushes other
            // agents aside.
            _owner._NavAgentController.radius = 0;
            _owner._NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
        }

        // 몬스터 죽이기
        SingletonGameObjectBase<ObjectManager>.Instance.DieObject(_owner._UniqueCode);

        // The HP bar and elite effect are removed at the moment of death. The elite effect field
        // is nulled so it is not deleted again.
        _owner.DestroyHpBar();

        if (_owner._eliteEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_owner._eliteEffect.GetHashCode());
            _owner._eliteEffect = null;
        }

        // 넉백 감소
        if (_owner._TempEvent != null && _owner._TempEvent._BuffCode == 330130005)
        {
            // The knockback value is divided by resistance only when resistance exceeds 1.0, and
            // the ratio is applied only if the result is at least 1.0. For example, a value of 4
            // with resistance 2 sets a ratio of 2, while 1.5 with resistance 2 gives 0.75 and is
            // skipped. _TempEvent is cleared either way.
            if (_owner._KnockBackResistance > 1.0f)
            {
                float tempValue = _owner._TempEvent._BuffValue / _owner._KnockBackResistance;

                if (tempValue >= 1.0f)
                {
                    _owner._AnimationMoving.SetAnyRatio(tempValue);
                }
            }

            _owner._TempEvent = null;
        }

        // 몬스터 처치
        if (_owner._IsMinion == false && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field)
        {
            // 아이템
            SingletonGameObjectBase<ItemDropManager>.Instance.Drop(_owner, Drop.DropOption.All);

            // 경험치, 주인공만 획득.
            if (SingletonGameObjectBase<StageManager>.Instance._IsHardMode)
            {
                // Hard mode credits the hero with Paragon experience, otherwise Normal experience.
                // Minions, and kills outside field scenes, give neither drops nor experience.
                SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddDelayUpdateExp(_owner, LevelType.Paragon);
            }
            else
            {
                SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddDelayUpdateExp(_owner, LevelType.Normal);
            }
        }

        // Aggro is reset for every kill, including minions and kills outside field scenes.
        SingletonGameObjectBase<ObjectManager>.Instance.ResetAggro(_owner);        
    }

    // 종료
    public override void Leave()
    {
        base.Leave();
        _owner._MoveController.Stop();
        _owner._NavAgentController.Stop(false);
        DeleteLoopEffect();
        DeleteEndEffect();
    }

    // 실행
    protected void UpdateStart()
    {
        if(_owner._AnimationController._IsPlaying == false)
        {
            _state = State.Loop;
            _loopEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("attack_04_loop"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform);
            _owner._AnimationController.Play(GetSkillAnimationName() + "_loop", WrapMode.Loop);
        }
    }

    // 실행
    protected void UpdateLoop()
    {
        if (_runTime > _maxRunTime)
        {
            ChangeEndState();
        }
        else
        {
            _runTime += Time.deltaTime; // 액션 실행시간 체크.                       
        }
    }

    /// <summary>
    /// Swaps the loop effect for the end effect and plays the end animation once; UpdateEnd then
    /// waits for it to finish.
    /// </summary>
    protected void ChangeEndState()
    {
        _state = State.End;

        DeleteLoopEffect();
        _endEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("attack_04_end"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform);
        _owner._AnimationController.Play(GetSkillAnimationName() + "_end", WrapMode.Once);
    }

    // 종료 실행
    protected void UpdateEnd()
    {
        // 액션끝
        bool isPlaying = _owner._AnimationController._IsPlaying;

        // 종료처리.
        if (isPlaying == false)
        {
            // 마무리 하기 전에 한번만 전부 이펙트 삭제.
            DeleteLoopEffect();

            // 네비 에이전트는 꺼주기.
            _owner._NavAgentController.enabled = false;
            // Setting None before the change means a later Update finds nothing to run and cannot
            // request ActorDie a second time.
            _state = State.None;

            // 파괴 되었으므로 죽음 처리.
            _owner.ChangeState(Constants.ObjectState.ActorDie, true, true);
        }
    }

    // 관리
    public override void Update()
    {
        UpdateTargetDelay();

        if (_checkStartDelay)
        {
            UpdateDelay();
            return;
        }

        switch (_state)
        {
            case State.Start:
                UpdateStart();
                break;
            case State.Loop:
                UpdateLoop();
                break;
            case State.End:
                UpdateEnd();
                break;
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

                    case AnimationEventType.Attack:
                        List<BuffEvent> sendBuffEvents = GameUtil.CloneBuffList(_BuffEvents);
                        _owner.SetSendBuffEvents(sendBuffEvents);

                        // Called without a position or direction, unlike the third skill's hit,
                        // which passes an origin and a facing.
                        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(sendBuffEvents);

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

    protected void DeleteLoopEffect()
    {
        if (_loopEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_loopEffect.GetHashCode());
            _loopEffect = null;
        }
    }

    protected void DeleteEndEffect()
    {
        if (_endEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_endEffect.GetHashCode(), 1.0f);
            _endEffect = null;
        }
    }
}
