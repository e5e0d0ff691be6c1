/*
 * Implements Baphomet's state classes for its state machine. The start state pops the model in and
 * plays the start clip. The idle, move, chase and rotate states hand control on when move events
 * arrive. The skill states share BaphometSkillStateBase, where each subclass sets _aniNum to pick
 * its clip through Baphomet.GetSkillAnimationName. Both skill states here create an effect when
 * the skill animation starts and delete it on Leave. The push skill sends its main buffs on the
 * first attack event and its sub buffs on the second.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaphometStartState : BaseMonsterState
{
    /// <summary>
    /// Tracks whether the first Update has already restored the scale that Enter set to zero.
    /// </summary>
    protected bool _isInit;

    public BaphometStartState(MonsterRootBase owner) : base(owner) { }

    public override void Enter()
    {
        _isInit = false;
        // The model is hidden at zero scale on Enter and restored to _Scale on the first Update.
        _owner.transform.localScale = Vector3.zero;
        _owner._AnimationController.Play(Constants.ActorCommonAniName.start_001.ToString(), WrapMode.Once);
    }

    public override void Update()
    {
        if (!_isInit)
        {
            _isInit = true;
            _owner.transform.localScale = Vector3.one * _owner._Scale;
        }

        // Once the one-shot start clip stops playing, the boss moves to Idle.
        if (!_owner._AnimationController._IsPlaying)
        {            
            _owner.ChangeState(Constants.ObjectState.ActorIdle, true);
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isStopMessagePropagation = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent animEvt = (AnimationEvent)evt;

                    switch (animEvt._AniEventType)
                    {
                        case AnimationEventType.SpawnEffect:
                            {
                                switch (animEvt._KeyName)
                                {
                                    case "start_001":
                                        {
                                            SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(animEvt._KeyName), "AssetBundleCacheAutoDelete", _owner.transform);
                                            // The start effect is created under the boss and then
                                            // given the EffectManager object's transform through
                                            // SetParent. The roar effect below gets no such call.
                                            effect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
                                            isStopMessagePropagation = true;
                                        }
                                        break;
                                    case "roar_001":
                                        {
                                            SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(animEvt._KeyName), "AssetBundleCacheAutoDelete", _owner.transform);
                                            isStopMessagePropagation = true;
                                        }
                                        break;
                                }
                            }
                            break;
                    }
                }   
                break;
        }

        // stopMessagePropagation
        if(isStopMessagePropagation)
        {
            return true;
        }
        
        return base.OnMessage(senderObj, evt);
    }
}

public class BaphometIdleState : MonsterIdleState
{
    public BaphometIdleState(MonsterRootBase owner) : base(owner) { }

    public override void Enter()
    {
        _owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.ToString(), WrapMode.Loop);
        // Starts the looping idle clip at a random point, so that several idle actors do not play
        // in step.
        _owner._AnimationController.SetCureentClipTime(Random.Range(0f, _owner._AnimationController._CurClip.length));
    }

    public override void Update()
    {
        // Each frame, once the owner reports _IsAbleCombat, Idle switches to PrepareCombat.
        if (_owner._IsAbleCombat)
        {
            _owner.ChangeState(Constants.ObjectState.ActorPrepareCombat, true);
        }
    }
}

public class BaphometPrepareCombatState : MonsterPrepareCombatState
{
    public BaphometPrepareCombatState(MonsterRootBase owner) : base(owner) { }
}

public class BaphometMoveToPositionState : MonsterMoveToPositionState
{
    public BaphometMoveToPositionState(MonsterRootBase owner) : base(owner) { }

    public override void Enter()
    {
        _owner._AnimationController.Play(Constants.ActorCommonAniName.walk_001.ToString(), WrapMode.Loop);
        // Faces the destination at once, then starts the move using the agent radius set in
        // Baphomet.InitNavMeshAgent.
        _owner.gameObject.transform.LookAt(_owner._TargetPosition);
        _owner._MoveController.MoveToTargetPosition(_owner._TargetPosition, _owner._NavAgentController.radius);
    }
}

public class BaphometChaseState : MonsterChaseState
{
    public BaphometChaseState(MonsterRootBase owner) : base(owner) { }

    public override void SetActionValue(params object[] args)
    {
        // Only a float first argument is used, scaled by 0.01: for example, 250 becomes a detect
        // attack range of 2.5. Any other type leaves the range unchanged.
        if (args[0] is float)
            _owner._DetectAttackRange = (float)args[0] * 0.01f;
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        switch (evt._commonEventType)
        {
            case CommonEventType.MoveEvent:
                {
                    MoveEvent moveEvent = (MoveEvent)evt;

                    switch (moveEvent._moveEventType)
                    {
                        case MoveEventType.Cancel:
                            _owner.ChangeState(Constants.ObjectState.ActorIdle, true);
                            break;
                        case MoveEventType.Complete:
                            _owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
                            break;
                    }
                }
                break;
        }

        // Returns false without calling base.OnMessage, so the base chase state never sees any
        // message that reaches this one.
        return false;
    }
}

public class BaphometRotateToTargetState : BaseMonsterState
{
    protected float _rotateSpeed;

    public BaphometRotateToTargetState(MonsterRootBase owner) : base(owner) { }

    public override void Enter()
    {
        // With no target nothing is started, so the state waits for a move event or an outside
        // state change.
        if (_owner._TargetObject != null)
        {
            float rotateSpeed = 110f;
            Vector3 targetDir = _owner._TargetObject.transform.position - _owner.transform.position;
            targetDir.y = 0f;

            // The y part of Cross(target, forward) is negative when the target is to the right.
            // With forward (0,0,1) and target (1,0,0) it is 0*0 - 1*1 = -1, so the right turn
            // plays at +110. A target straight ahead or straight behind gives 0 and takes the left
            // branch at -110.
            if (Vector3.Cross(targetDir.normalized, _owner.transform.forward).y < 0f)
            {
                _owner._AnimationController.Play(Constants.ActorCommonAniName.turnright_001.ToString(), WrapMode.Loop);
            }
            else
            {
                rotateSpeed *= -1f;
                _owner._AnimationController.Play(Constants.ActorCommonAniName.turnleft_001.ToString(), WrapMode.Loop);
            }

            // The move controller does the rotation. Its Complete or Cancel MoveEvent picks the
            // next state in OnMessage.
            _owner._MoveController.RotateToTargetPosition(targetDir, rotateSpeed, 10f);
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        switch (evt._commonEventType)
        {
            case CommonEventType.MoveEvent:
                {
                    MoveEvent moveEvent = (MoveEvent)evt;
                    switch (moveEvent._moveEventType)
                    {
                        case MoveEventType.Complete:
                            _owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
                            break;
                        case MoveEventType.Cancel:
                            _owner.ChangeState(Constants.ObjectState.ActorIdle, true);
                            break;
                    }
                }
                break;
        }

        return false;
    }

    /// <summary>
    /// Empty override, so base.Leave is not called when this state ends.
    /// </summary>
    public override void Leave()
    {
    }
}

public class BaphometNextActionThinkState : MonsterNextActionThinkState
{
    public BaphometNextActionThinkState(MonsterRootBase owner) : base(owner) { }
}

// skill
public class BaphometSkillStateBase : MonsterSkillStateBase
{
    /// <summary>
    /// Skill number passed to the owner's GetSkillAnimationName. Each subclass sets it in its
    /// constructor.
    /// </summary>
    protected int _aniNum;

    public BaphometSkillStateBase(MonsterRootBase owner) : base(owner) { }

    public override void Enter()
    {
        base.Enter();
    }

    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(_aniNum);
    }

    public override void Leave()
    {
        base.Leave();
        // Stops the skill clip after the base cleanup has run.
        _owner._AnimationController.Stop();
    }
}

// 원거리 기본 공격
public class BaphometSkillActionState : BaphometSkillStateBase
{
    protected SimpleEffect effect = null;
    public BaphometSkillActionState(MonsterRootBase owner) : base(owner) { _aniNum = 1; }

    public override void Enter()
    {
        base.Enter();        
    }
    
    public override void StartSkillAnimation()
    {
        base.StartSkillAnimation();

        effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("skill_01"), "AssetBundleCacheAutoDelete", _owner.transform);
        // The effect's playback speed is set to the owner's _AtkSpeed.
        effect.SetAnimationSpeed(_owner._AtkSpeed);
    }

    public override void Leave()
    {
        base.Leave();

        if (effect != null)
        {
            // The EffectManager is told which effect to delete by the effect's hash code.
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode());
        }
    }
}

// 근거리 적 밀기
public class BaphometSkillAction2State : BaphometSkillStateBase
{
    protected SimpleEffect effect = null;
    protected List<BuffEvent> _subBuffEvents;
    /// <summary>
    /// Counts attack events within one use of the skill. It starts at 1 and is reset to 1 in Leave.
    /// </summary>
    protected int _atkCount = 1;
    
    public BaphometSkillAction2State(MonsterRootBase owner) : base(owner)
    {
        _aniNum = 2;
    }

    public override void Enter()
    {
        base.Enter();

        if (null == _subBuffEvents)
        {
            // Sub buffs come from skill 2's code plus one. They are loaded on the first Enter only
            // and reused for every later use.
            _subBuffEvents = GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill2_code") + 1, _owner);
        }
    }

    public override void StartSkillAnimation()
    {
        base.StartSkillAnimation();

        effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("skill_02"), "AssetBundleCacheAutoDelete", _owner.transform);
        effect.SetAnimationSpeed(_owner._AtkSpeed);
    }

    public override void Leave()
    {
        base.Leave();

        if (effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode());
        }

        _atkCount = 1;
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isComplete = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent animEvt = (AnimationEvent)evt;
                    switch (animEvt._AniEventType)
                    {
                        case AnimationEventType.Attack:
                            {
                                List<BuffEvent> buffs = null;

                                // The first attack event sends the main buffs and the second
                                // sends the sub buffs. Any later event in the same use sends null,
                                // since only counts 1 and 2 are handled.
                                switch (_atkCount)
                                {
                                    case 1:
                                        buffs = GameUtil.CloneBuffList(_BuffEvents);
                                        break;
                                    case 2:
                                        buffs = GameUtil.CloneBuffList(_subBuffEvents);
                                        break;
                                }

                                // The same list, which may be null, is both stored on the owner
                                // and handed to ObjectManager for distribution.
                                _owner.SetSendBuffEvents(buffs);
                                SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs);

                                ++_atkCount;
                                // Every attack event counts as handled and stops propagation, even
                                // when no buffs were sent.
                                isComplete = true;
                            }
                            break;
                    }
                }
                break;
        }

        if (isComplete)
        {
            return isComplete;
        }
        else
        {
            return base.OnMessage(senderObj, evt);
        }
    }
}
