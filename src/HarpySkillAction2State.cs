using UnityEngine;

/// <summary>
/// 몬스터 Harpy의 SkillAction2 상태
/// </summary>
public class HarpySkillAction2State : MonsterSkillStateBase
{
    /// <summary> 최대 거리 </summary>
    protected float _maxRange = 0f;
    /// <summary> 상태 </summary>
    protected State _state = State.Start;
    /// <summary> 타겟 위치 </summary>
    protected Vector3? _targetPos = null;
    /// <summary> 시작 위치 </summary>
    protected Vector3? _startPos = null;
    /// <summary> 추적 시간 </summary>
    protected float? _traceAniTime = null;
    /// <summary> 현재 추적 시간 </summary>
    protected float _curTraceTime = 0f;
    /// <summary> 엘리트 여부 </summary>
    protected bool _isElite = false;
    /// <summary> 종료 시간 </summary>
    protected float _endTime = 0f;
    /// <summary> [Rolling] 이펙트 </summary>
    protected SimpleEffect _rollingEffect = null;

    /// <summary>
    /// Harpy charge skill in three phases (Start, Loop, End); the Loop phase moves the owner from
    /// the start point to the target point over one play of the loop clip.
    /// </summary>
    public HarpySkillAction2State(MonsterRootBase owner)
        : base(owner)
    {

    }

    /// <summary>
    /// 스킬 이펙트 이름 얻기
    /// </summary>    
    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(2);
    }

    /// <summary>
    /// 행동 변수 설정
    /// </summary>
    public override void SetActionValue(params object[] args)
    {
        base.SetActionValue(args);

        // Only a positive float replaces the range; the raw value is scaled by 0.01, so 500
        // becomes 5. Otherwise the range keeps its earlier value, initially 0, and UpdateStart
        // leaves at once whenever the owner is any distance from the target point.
        if (args[0] is float && (float)args[0] > 0f)
            _maxRange = (float)args[0] * 0.01f;
    }

    public override void Enter()
    {
        base.Enter();
    }

    /// <summary>
    /// 스킬 애니메이션 실행
    /// </summary>
    public override void StartSkillAnimation()
    {
        //엘리트 여부
        _isElite = GameUtil.IsMarked((int)_owner._ExistType, (int)Constants.ActorExistType.Elite);

        //추적 시간 구하기
        if (_traceAniTime == null)
        {
            // The loop clip length is read once and cached, so later entries reuse it. A zero
            // length would make the progress ratio in UpdateLoop divide by zero.
            string animationName = string.Empty;
            if (! _isElite)
                animationName = GameUtil.MakeString(GetSkillAnimationName(), "_loop");
            else
                animationName = GameUtil.MakeString(GetSkillAnimationName(), "_loop_boss");

            _traceAniTime = _owner._AnimationController.GetClipPlayTime(animationName);
        }


        //상태
        _state = State.Start;

        //멈추기
        _owner._MoveController.Stop();

        //추적 시간 초기화
        _curTraceTime = 0f;

        //시작 애니메이션 실행
        {
            string animationName = string.Empty;
            if (! _isElite)
                animationName = GameUtil.MakeString(GetSkillAnimationName(), "_start");
            else
                animationName = GameUtil.MakeString(GetSkillAnimationName(), "_start_boss");

            // The Start phase ends when this one-shot clip stops playing, as checked in
            // UpdateStart.
            _owner._AnimationController.Play(animationName, WrapMode.Once, false);
        }

        //굴러가는 이펙트
        _rollingEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("atk02"), "AssetBundleCacheAutoDelete", _owner.transform);
    }

    /// <summary>
    /// 스킬 발동전 타겟 지연
    /// </summary>
    public override void TargetDelayAfterAction()
    {
        base.TargetDelayAfterAction();
        // The target point is fixed here and not updated afterwards, so the charge runs to where
        // the target stood at this moment.
        if (_owner._TargetObject != null)
        {
            _targetPos = _owner._TargetObject.transform.position;
            _owner.transform.LookAt(_owner._TargetObject.transform);
        }
    }

    /// <summary>
    /// [시작] 업데이트
    /// </summary>
    protected void UpdateStart()
    {
        //타겟 Position 기반 거리 벗어나는지 체크
        if (Vector3.Distance(_owner.transform.position, _targetPos.Value) > _maxRange) 
        {
            //명령 가능하면
            if (_owner.IsPlayingByOrder())
            {
                // Leaving for another state runs Leave, which clears the target point and the
                // rolling effect.
                _owner.ChangeState(Constants.ObjectState.ActorReadyOrder, true);
            }
            else
            {
                _owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
            }

            //상태 나감
            return;
        }

        //시작 애니메이션 끝나면
        if (! _owner._AnimationController._IsPlaying)
        {            
            // The start point is taken at the end of the Start phase rather than on entry, so the
            // path begins wherever the owner stands when the loop begins.
            _state = State.Loop;

            //[시작] 이펙트 정리
            CleanStartStateEffect();

            //시작 위치 초기화
            _startPos = _owner.transform.position;

            string animationName = string.Empty;
            if (! _isElite)
                animationName = GameUtil.MakeString(GetSkillAnimationName(), "_loop");
            else
                animationName = GameUtil.MakeString(GetSkillAnimationName(), "_loop_boss");

            //[loop] 실행
            _owner._AnimationController.Play(animationName, WrapMode.Loop, false);
        }
    }

    /// <summary>
    /// [Loop] 업데이트
    /// </summary>
    protected void UpdateLoop()
    {
        // Leave nulls the target point, so this guards a frame that runs after it.
        if (_targetPos == null) return;
              
        // Elapsed time is clamped to the clip length, so the ratio stays within 0..1 and the owner
        // ends exactly on the target point. For example, with a 0.8 s clip and a 10 m path, 0.4 s
        // gives 5 m from the start.
        _curTraceTime += Time.deltaTime;

        //추적 시간이 넘어가지 않도록
        if (_curTraceTime > _traceAniTime.Value)
            _curTraceTime = _traceAniTime.Value;

        //방향 구하기
        Vector3 direction = (_targetPos.Value - _startPos.Value).normalized;

        //시작 위치에서 타겟 위치까지의 절대 거리 구하기
        float distance = Vector3.Distance(_targetPos.Value, _startPos.Value);

        //타겟 지점 구하기계산
        Vector3 targetMovePos = _startPos.Value + (direction * (_curTraceTime / _traceAniTime.Value) * distance);

        //타겟 지점으로 계산 후 이동
        _owner._NavAgentController.Move(targetMovePos - _owner.transform.position);

        //추적 시간 도달 되면
        if (_curTraceTime >= _traceAniTime.Value)
        {
            //[loop] 이펙트 정리
            CleanLoopStateEffect();

            //[End] 상태 변경
            ChangeEndState();
        }

    }

    /// <summary>
    /// [시작] 상태 이펙트 정리
    /// </summary>
    protected void CleanStartStateEffect()
    {

    }

    /// <summary>
    /// [Loop] 상태 이펙트 정리
    /// </summary>
    protected void CleanLoopStateEffect()
    {

    }

    /// <summary>
    /// [End] 상태로 변경
    /// </summary>
    protected void ChangeEndState()
    {
        _state = State.End;

        //[end] 실행
        string animationName = string.Empty;
        if (! _isElite)
            animationName = GameUtil.MakeString(GetSkillAnimationName(), "_end");
       else
            animationName = GameUtil.MakeString(GetSkillAnimationName(), "_end_boss");

        // Play's return value is used as a countdown, so the End phase also finishes if the clip
        // never reports that it has stopped.
        _endTime = _owner._AnimationController.Play(animationName, WrapMode.Once, false);
    }

    /// <summary>
    /// [End] 업데이트
    /// </summary>
    protected void UpdateEnd()
    {
        _endTime -= Time.deltaTime;
        if (!_owner._AnimationController._IsPlaying || _endTime <= 0f)
            _owner.ChangeState(Constants.ObjectState.ActorAttackDelay, true);
    }

    public override void Update()
    {
        // Target tracking runs every frame, even while the start delay is pending.
        UpdateTargetDelay();   //행여 공격 지연을 신경안쓰는 유닛이라도 타겟잡는건 하도록

        if (_checkStartDelay)
            UpdateDelay();
        else
        {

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
    }

    public override void Leave()
    {
        base.Leave();

        _targetPos = null;
        _startPos = null;

        // The NavMesh destination persists across states, so both controllers are stopped here to
        // keep the next state from inheriting this movement.
        _owner._MoveController.Stop();  //NavMesh Agent 사용시 destination은 전역변수라... 다음 State에서 멈출수 있으므로
        _owner._NavAgentController.Stop(false);

        //이펙트 삭제
        if (_rollingEffect != null)
        {
            // Effects are deleted by the hash code of the effect object, the key used with
            // DeleteEffect.
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_rollingEffect.GetHashCode());
            _rollingEffect = null;
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isFinish = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                AnimationEvent aniEvt = evt as AnimationEvent;
                switch (aniEvt._AniEventType)
                {
                    //애니메이션이 종료됨
                    case AnimationEventType.EndAni:
                        isFinish = true;
                        break;

                    case AnimationEventType.Attack:
                        {
                            // A fresh copy of the buff list is made for each hit, so the
                            // configured _BuffEvents are never modified by distribution.
                            var buffs = GameUtil.CloneBuffList(_BuffEvents);
                            _owner.SetSendBuffEvents(buffs);
                            
            
                            var targets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(buffs);
                            for (int i = 0, count = targets.Count; i < count; i++)
                            {
                                var direction = (targets[i].transform.position - _owner.transform.position).normalized;
                                // The hit effect is placed on the owner's radius, facing each
                                // target, before the buffs are handed out.
                                var hitPos = _owner.transform.position + (direction * _owner._Radius);

                                var effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("atk02_hit"), "AssetBundleCacheAutoDelete", hitPos);
                                effect.transform.forward = direction;
                            }

                            SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs);          
                        }
                        isFinish = true;
                        break;
                }
                break;
        }

        //끝남 판정이면 리턴
        if (isFinish)
            return true;

        //상속 호출규칙에 따른 부모 함수 호출
        return base.OnMessage(senderObj, evt);
    }

    /// <summary>
    /// 상태
    /// </summary>
    protected enum State
    {

        /// <summary> 시작 </summary>
        Start = 0,

        /// <summary> Loop </summary>
        Loop,

        /// <summary> End </summary>
        End
    }

}
