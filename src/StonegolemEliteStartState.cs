/*
 * Runs the elite stone golem's opening sequence as a three-step machine driven by Update. Ready
 * holds a start idle pose until the owner can fight or the direction trigger is set. It then
 * spawns a start effect and two effects on the lower arms, and plays the start animation. Play
 * waits for that animation to finish, clears the effects and switches to the looping idle. Wait
 * holds until a top-ranked threat target exists, faces it and hands off to the next state. Moving
 * debuffs are ignored from Enter until Play ends. The nav agent's avoidance priority is zero for
 * the whole state and restored in Leave.
 */
using Constants;
using UnityEngine;

public class StonegolemEliteStartState : BaseMonsterState
{
    // 상태
    public enum State
    {
        Ready,
        Play,
        Wait,
    }

    // 상태 변수
    protected State _state = State.Ready;

    // 성능개선 
    SimpleEffect _startEffect;
    SimpleEffect _startLink_L_Effect;
    SimpleEffect _startLink_R_Effect;

    // Constructor
    public StonegolemEliteStartState(MonsterRootBase owner)
        : base(owner)
    {
    }

    // Enter
    public override void Enter()
    {
        _state = State.Ready;
        _owner._AnimationController.Play("start_idle_001", WrapMode.Once, false);
        _owner.IgnoreMovingDebuff(true);

        // 회피 우선 순위 확인.
        _owner._NavAgentController.avoidancePriority = 0;
    }

    // Update
    public override void Update()
    {
        switch (_state)
        {
            case State.Ready:
                UpdateReady();
                break;
            case State.Play:
                UpdatePlay();
                break;
            case State.Wait:
                UpdateWait();
                break;
        }
    }

    // 대기
    protected void UpdateReady()
    {
        // _DirectionTrigger is set by the elite's PreDirection, so a scripted direction can start
        // the sequence before combat is allowed.
        if (_owner._IsAbleCombat || _owner._DirectionTrigger)
        {
            _startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("start"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform);

            // 손에 붙을 이펙트
            Transform L_Hand = GameUtil.FindTransformByName(_owner.transform, "Bip001 L lowerarm");
            Transform R_Hand = GameUtil.FindTransformByName(_owner.transform, "Bip001 R lowerarm");
            _startLink_L_Effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("start_link_l"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, L_Hand);
            _startLink_R_Effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("start_link_r"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, R_Hand);

            _owner._AnimationController.Play(ActorCommonAniName.start_001.FastToString(), WrapMode.Once, false);
            _state = State.Play;
        }
    }

    // 실행
    protected void UpdatePlay()
    {
        // The start animation is played once, so _IsPlaying turning false means it has ended.
        if (_owner._AnimationController._IsPlaying == false)
        {
            ClearEffect();
            _owner.IgnoreMovingDebuff(false);
            _owner._AnimationController.Play(ActorCommonAniName.idle_001.FastToString(), WrapMode.Loop, false);
            _state = State.Wait;
        }
    }

    protected void UpdateWait()
    {
        if (_owner._IsAbleCombat && _owner._ThreatLevelList.GetTargetByRank(0) != null)
        {
            bool AIOn = true;
            // In a party game, only the network master runs the AI. Other clients still turn
            // toward the target but skip StartCombat and ChangeTarget.
            if(SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party && SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster == false)
            {
                AIOn = false;
            }

            // The golem looks at the target's x and z but its own y, so it turns only around the
            // vertical axis.
            _owner.transform.LookAt(new Vector3(_owner._ThreatLevelList.GetTargetByRank(0).transform.position.x, _owner.transform.position.y, _owner._ThreatLevelList.GetTargetByRank(0).transform.position.z));

            if(AIOn)
            {
                _owner.StartCombat(true);
                _owner.ChangeTarget(_owner._ThreatLevelList.GetTargetByRank(0));
            }

            // ActorReadyOrder is chosen only when the owner is neither the monster-order master
            // nor the party net master. In every other case the state moves to
            // ActorNextActionThink.
            if (SingletonBase<GameInfo>.Instance.IsMonsterOrderMaster() == false && SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster == false)
            {
                _owner.ChangeState(Constants.ObjectState.ActorReadyOrder);
            }                
            else
            {
                _owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
            }                      
        }
    }

    /// <summary>
    /// Deletes whichever start effects exist and nulls each field, so calling it from both
    /// UpdatePlay and Leave deletes each effect only once.
    /// </summary>
    protected void ClearEffect()
    {
        if (_startEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEffect.GetHashCode());
            _startEffect = null;
        }
        if (_startLink_L_Effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startLink_L_Effect.GetHashCode());
            _startLink_L_Effect = null;
        }
        if (_startLink_R_Effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startLink_R_Effect.GetHashCode());
            _startLink_R_Effect = null;
        }
    }

    // Leave
    public override void Leave()
    {
        _state = State.Ready;
        ClearEffect();
        // Also covers leaving during Ready or Play, where the debuff immunity set in Enter would
        // otherwise stay on.
        _owner.IgnoreMovingDebuff(false);

        // 회피 우선 순위 복귀
        _owner._NavAgentController.avoidancePriority = _owner.GetNavMeshAgentAvoidancePriority();
    }
}
