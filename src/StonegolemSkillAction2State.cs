/*
 * Drives the stone golem's charge skill in Start, Loop and End phases, run from Update once the
 * base class's target and start delays have passed. StartSkillAnimation stops movement, spawns a
 * detached start effect, reads the charge distance from the data table and plays the start
 * animation. When that animation ends, UpdateStart records the start position and begins the loop.
 * Each loop frame pushes the golem forward until it has run too long, gone past the distance, or
 * stood still for over a second. The end animation then leads to ActorAttackDelay. Body-attack
 * damage runs only between "bodystart" and "bodyend" animation events.
 */
using UnityEngine;
using Constants;
using OBTARIX;

public class StonegolemSkillAction2State : MonsterSkillStateBase
{
    // 상태
    protected enum State
    {
        Start,
        Loop,
        End,
    }

    // 상태 변수
    protected State _state;

    // 시간
    protected float _runTime;
    /// <summary>
    /// Loop time limit in seconds. This limit and _dist each end the charge, whichever is exceeded
    /// first.
    /// </summary>
    protected float _maxRunTime = 5.0f;
    /// <summary>
    /// Multiplier applied to the owner's run speed while charging.
    /// </summary>
    protected float _runSpeedRatio = 8.0f;

    // 이펙트 
    protected SimpleEffect _startEffect;
    protected SimpleEffect _loopEffect;
    protected SimpleEffect _endEffect;

    // 틱데미지용
    protected float _curatkTime;
    protected float _attackTime = 0.1f;

    /// <summary>
    /// Position from the previous loop frame, used to detect that the golem is blocked. It is null
    /// outside a charge and cleared in Leave.
    /// </summary>
    protected Vector3? _prevPos;
    /// <summary>
    /// Seconds spent moving no more than 0.001 units per frame. Once this passes 1.0, the charge
    /// ends early.
    /// </summary>
    protected float _stayTime;

    protected float _oriRadius;

    // 몸통공격 관련
    protected BodyAttackHelper _bodyAttackHelper;
    /// <summary>
    /// Set and cleared by the bodystart and bodyend animation events. It gates the BodyAttackHelper
    /// calls in Update.
    /// </summary>
    protected bool _isBodyAttack;

    // 간격
    protected float _dist;

    /// <summary>
    /// Where the loop phase began. The charge distance is measured from here, not from where the
    /// skill was entered.
    /// </summary>
    protected Vector3 _startPos;

    // Constructor
    public StonegolemSkillAction2State(MonsterRootBase owner)
        : base(owner)
    {
    }

    // 애니메이션 이름 얻기.
    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(Constants.ActorSkillSlot.Skill2);
    }

    // 시작
    public override void Enter()
    {
        base.Enter();        
    }

    public override void StartSkillAnimation()
    {
        _owner._MoveController.Stop();
        _owner._NavAgentController.Stop(false);

        // The start effect is created on the owner and then reparented to the effect manager. It
        // therefore keeps its spawn position and rotation while the golem turns and charges.
        _startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("attack_02_start"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform);
        // 위치와 회전값을 때어낸다.
        _startEffect.transform.parent = SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform;

        _state = State.Start;
        _owner._AnimationController.Play(GetSkillAnimationName() + "_start", WrapMode.Once);

        _runTime = 0.0f;

        // The helper is built once and reused across uses of the skill; Leave only resets it.
        if(_bodyAttackHelper == null)
        {
            _bodyAttackHelper = new BodyAttackHelper(_owner, _BuffEvents, true);
        }

        // 넉백 강제이동 계산
        int skill2Code = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill2_code");
        // The table value is scaled by 0.01, so a value of 50 gives a charge distance of 0.5. A
        // zero or negative result falls back to 0.11.
        _dist = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(skill2Code, "proj_lifevalue") * 0.01f;
        if(_dist <= 0.0f)
        {
            _dist = 0.11f;
        }

        _owner._MoveController.Stop();
        _owner._NavAgentController.Stop(false);

        _curatkTime = 0.0f;
    }


    public override void TargetDelayAfterAction()
    {
        // Faces the target's position at the moment the delay ends, fixing the charge direction;
        // without a target the facing is kept.
        if (_owner._TargetObject != null)
        {
            _owner._TargetPosition = _owner._TargetObject.transform.position;
            _owner.transform.LookAt(_owner._TargetPosition);
        }
        base.TargetDelayAfterAction();
    }

    // 실행
    protected void UpdateStart()
    {
        // When the start animation ends, the loop begins from the current position, so the
        // distance and stall checks both start fresh.
        if(_owner._AnimationController._IsPlaying == false)
        {
            DeleteStartEffect();

            _state = State.Loop;
            _prevPos = _owner.transform.position;
            _startPos = _owner.transform.position;

            _loopEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("attack_02_loop"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform);
            _owner._AnimationController.Play(GetSkillAnimationName() + "_loop", WrapMode.Loop);
        }
    }

    // 실행
    protected void UpdateLoop()
    {
        // Straight-line distance from _startPos. For example, with _dist at 0.5, the loop ends on
        // the first frame the golem is more than 0.5 from where the loop began.
        float distance = Vector3.Distance(_startPos, _owner.transform.position);

        // 거리체크
        if (_runTime > _maxRunTime || distance > _dist)
        {
            DeleteLoopEffect();
            ChangeEndState();
        }
        else
        {
            _runTime += Time.deltaTime;           // 액션 실행시간 체크.
            _curatkTime -= Time.deltaTime;

            // A frame that moves 0.001 or less counts as blocked. Stall time adds up over
            // consecutive blocked frames, and any real movement resets it.
            if (Vector3.Distance(_prevPos.Value, _owner.transform.position) <= 0.001f)
            {
                _stayTime += Time.deltaTime;
                if (_stayTime > 1.0f)
                {
                    // The stall branch does not return, so on this frame the code still updates
                    // _prevPos and makes the Move call below once after switching to End.
                    DeleteLoopEffect();
                    ChangeEndState();
                }
            }
            else
            {
                _stayTime = 0.0f;
            }

            _prevPos = _owner.transform.position;

            // Per-frame displacement is forward × run speed × 8 × deltaTime. For example, a run
            // speed of 0.02 at 0.02 s per frame moves 0.0032.
            _owner._MoveController.Move(_owner.transform.forward * _owner._RunSpeed * _runSpeedRatio * Time.deltaTime);
        }
    }

    /// <summary>
    /// Deletes the loop effect itself, so callers need not delete it first, and their own earlier
    /// delete just finds it already null.
    /// </summary>
    protected void ChangeEndState()
    {
        _state = State.End;

        DeleteLoopEffect();
        _endEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("attack_02_end"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform);
        _owner._AnimationController.Play(GetSkillAnimationName() + "_end", WrapMode.Once);
    }

    protected void DeleteStartEffect()
    {
        if (_startEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEffect.GetHashCode());
            _startEffect = null;
        }
    }

    protected void DeleteLoopEffect()
    {
        if(_loopEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_loopEffect.GetHashCode());
            _loopEffect = null;
        }
    }

    protected void DeleteEndEffect()
    {
        if(_endEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_endEffect.GetHashCode(), 1.0f);
            _endEffect = null;
        }
    }

    // 이동 가능한 위치 얻기
    Vector3 GetMoveDestPos()
    {
        // 방향 얻음
        Vector3 forward = _owner.transform.forward;

        // 이동거리
        float distance = 0.03f;
        float processDistance = 0.0f;

        // 샘플디스턴스
        float sampleDistance = 0.0005f;

        // 결과 위치
        Vector3 result = _owner.transform.position + _owner.transform.forward * distance;

        // Steps forward 0.0005 at a time up to 0.03, about 60 samples. It keeps the last point
        // that snaps to the NavMesh within one step. If none snap, it returns the unchecked point
        // 0.03 ahead.
        while (processDistance <= distance)
        {
            processDistance += sampleDistance;
            // 결과벡터
            Vector3 destPos = _owner.transform.position + forward * processDistance;

            // 이동 위치값.
            NavMeshHit hit;
            if (NavMesh.SamplePosition(destPos, out hit, sampleDistance, NavMesh.AllAreas))
            {
                result = hit.position;
            }
        }

        return result;
    }

    // 종료 실행
    protected void UpdateEnd()
    {
        // 액션끝
        if (_owner._AnimationController._IsPlaying == false)
        {
            // Once the end animation stops, the state hands off to ActorAttackDelay, and Leave
            // cleans up the effects and the body-attack helper.
            _owner.ChangeState(Constants.ObjectState.ActorAttackDelay);
        }
    }

    // 관리
    public override void Update()
    {
        // The target delay is updated every frame, even while the start delay holds back the rest
        // of the update.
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

        // When active, the body-attack helper is updated on every frame, but only inside the
        // bodystart/bodyend window.
        if (_isBodyAttack && _bodyAttackHelper != null)
        {
            _bodyAttackHelper.ManualUpdate();
            _bodyAttackHelper.AutoAttack();
        }
    }

    // 종료
    public override void Leave()
    {
        base.Leave();
        DeleteStartEffect();
        DeleteLoopEffect();
        DeleteEndEffect();
        _owner._MoveController.Stop();
        _owner._NavAgentController.Stop(false);
        
        // Clearing _prevPos and _stayTime resets the stall check for the next charge.
        _prevPos = null;
        _stayTime = 0.0f;

        if (_bodyAttackHelper != null)
        {
            _bodyAttackHelper.Reset();
        }

        // Cleared here in case the state is left before a bodyend event arrives.
        _isBodyAttack = false;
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
                    // EndAni is swallowed so the base OnMessage never sees it. This state advances
                    // on its own when the end animation stops playing.
                    case AnimationEventType.EndAni:
                        result = true;

                        break;

                    case AnimationEventType.Other:
                        // Key names are compared in lower case, so "BodyStart" and "bodystart"
                        // both match. Other keys are not marked handled and go on to the base.
                        switch (aniEvt._KeyName.ToLower())
                        {
                            case "bodystart":
                                _isBodyAttack = true;

                                break;

                            case "bodyend":
                                _isBodyAttack = false;

                                break;
                        }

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
