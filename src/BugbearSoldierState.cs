/*
 * Holds the monster's state classes for the state machine that BugbearSoldier builds, and most of
 * them only pass the owner to a shared monster base state. The global state sends sound animation
 * events to the audio controller, and skill 1 spawns an effect on an animation event. Skill 2 is a
 * charge in start, loop and end phases that moves toward a point at or past the target and runs a
 * body attack helper while animation events enable it. Skill 3 spreads an extra buff set on an
 * animation event, and the stun state places and scales its effect above the actor by its height.
 * Each skill state deletes the effects it created when it is left.
 */
#region

using System;
using System.Collections.Generic;
using Holoville.HOTween;
using SKILL;
using UnityEngine;

#endregion

public class BugbearSoldierGlobalState : MonsterGlobalState
{
    public BugbearSoldierGlobalState(MonsterRootBase owner) : base(owner)
    {
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isHandling = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                var e = evt as AnimationEvent;
                switch (e._AniEventType)
                {
                    // Only PlaySound animation events are handled here, and they return true;
                    // every other event goes to the base global state.
                    case AnimationEventType.PlaySound:
                        _owner._ObjectAudioController.PlaySound(e);
                        isHandling = true;
                        break;
                }
                break;
        }

        if (isHandling) return true;
        return base.OnMessage(senderObj, evt);
    }
}

public class BugbearSoldierIdleState : MonsterIdleState
{
    public BugbearSoldierIdleState(MonsterRootBase owner) : base(owner)
    {
    }
}

public class BugbearSoldierPatrolState : MonsterPatrolState
{
    public BugbearSoldierPatrolState(MonsterRootBase owner) : base(owner)
    {
    }
}

public class BugbearSoldierPrepareCombatState : MonsterPrepareCombatState
{
    public BugbearSoldierPrepareCombatState(MonsterRootBase owner) : base(owner)
    {
    }
}

public class BugbearSoldierMoveToPositionState : MonsterMoveToPositionState
{
    public BugbearSoldierMoveToPositionState(MonsterRootBase owner) : base(owner)
    {
    }
}

public class BugbearSoldierChaseState : MonsterChaseState
{
    public BugbearSoldierChaseState(MonsterRootBase owner) : base(owner)
    {
    }
}


public class BugbearSoldierNextActionThinkState : MonsterNextActionThinkState
{
    public BugbearSoldierNextActionThinkState(MonsterRootBase owner) : base(owner)
    {
    }
}

/// <summary>
/// Skill 1 state: plays the first attack animation and keeps the effect spawned by its animation
/// event so that Leave can delete it.
/// </summary>
public class BugbearSoldierSkillActionState : MonsterSkillStateBase
{
    protected SimpleEffect _attackEffect = null;
    public BugbearSoldierSkillActionState(MonsterRootBase owner) : base(owner)
    {
    }
    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(1);
    }

    public override void Leave()
    {
        base.Leave();
        // Leaving stops the navigation agent and deletes the spawned effect, if there is one.
        _owner._NavAgentController.Stop();
        if (null != _attackEffect)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_attackEffect.GetHashCode());
            _attackEffect = null;
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isHandling = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                var e = evt as AnimationEvent;
                switch (e._AniEventType)
                {
                    case AnimationEventType.SpawnEffect:
                        switch (e._KeyName.ToLower())
                        {
                            case "attack_01":
                                // The lowercased key name is also the effect name passed to the
                                // owner's effect lookup; isHandling stays false, so the event
                                // still reaches the base handler.
                                _attackEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(e._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _owner.transform);
                                break;
                        }
                        break;
                }
                break;
        }
        if (isHandling)
            return isHandling;

        return base.OnMessage(senderObj, evt);
    }
}

/// <summary>
/// Skill 2 as a charge: Start plays the wind-up, Loop runs toward _TargetPosition (which
/// TargetDelayAfterAction sets to a point at or past the target) for up to _maxRunTime seconds, and
/// End plays the finish and then goes to attack delay.
/// </summary>
public class BugbearSoldierSkillAction2State : MonsterSkillStateBase
{
    protected float _maxRunTime = 2.0f;
    protected float _addPercentRunSpeed = 300f;
    protected List<SimpleEffect> _endHitEffects = new List<SimpleEffect>();

    protected enum State
    {
        Start,
        Loop,
        End,
    }
    
    /// <summary>
    /// _state picks which phase Update runs, and StartSkillAnimation resets it to Start.
    /// </summary>
    protected State _state;
    protected float _runTime;
    protected SimpleEffect _startEffect = null;
    protected SimpleEffect _loopEffect = null;
    protected SimpleEffect _endEffect = null;
    protected float _moveSpeed = 15f;
    protected float _oriRadius;
    /// <summary>
    /// Created on the first skill start and reused after that; Leave resets it.
    /// </summary>
    protected BodyAttackHelper _bodyAttackHelper;
    /// <summary>
    /// Turned on and off by the bodystart and bodyend animation events; while it is on, every phase
    /// update calls Attack.
    /// </summary>
    protected bool _isBodyAttack;

    public BugbearSoldierSkillAction2State(MonsterRootBase owner) : base(owner)
    {
    }

    public override void Enter()
    {
        base.Enter();
    }

    public override void StartSkillAnimation()
    {
        if(null == _bodyAttackHelper)
            _bodyAttackHelper = new BodyAttackHelper(_owner , _BuffEvents , true);
        _owner._MoveController.Stop();
        _owner._NavAgentController.Stop();
        _state = State.Start;
        _owner._AnimationController.Play(GetSkillAnimationName() + "_start", WrapMode.Once);
        _runTime = 0.0f;
        // The current agent radius is saved and set to 0 for the charge, and Leave puts the saved
        // value back.
        _oriRadius = _owner._NavAgentController.radius;
        _owner._NavAgentController.radius = 0f;
    }

    public override void TargetDelayAfterAction()
    {
        // Without a target there is no destination, so control passes to the next-action-think
        // state.
        if (null == _owner._TargetObject)
        {
            _owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
            return;
        }
        // The charge destination is computed here, before the base handling continues, and
        // UpdateStart reads it when the loop begins.
        _owner._TargetPosition = GetMoveDestPos();
        base.TargetDelayAfterAction();
    }


    protected void UpdateStart()
    {
        if(_isBodyAttack)
            Attack(false);
        // The loop starts once the start animation has finished: the loop effect is created, and
        // the owner moves at constant speed 15 × 0.01 × 1.4 = 0.21 toward _TargetPosition.
        if (!_owner._AnimationController._IsPlaying)
        {
            _state = State.Loop;
            _loopEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("02_loop"), "AssetBundleCacheAutoDelete", _owner.transform);
            _owner._MoveController.MoveToTargetPositionConstVel(_owner._TargetPosition, 0.01f, _moveSpeed * 0.01f * 1.4f);
            _owner._AnimationController.Play(GetSkillAnimationName() + "_loop", WrapMode.Loop);
        }
    }
    protected void Attack(bool atkEffect)
    {
        var targets = _bodyAttackHelper.AutoAttack();
        // Hit effects are created only when atkEffect is true, which only the end phase passes.
        // Each effect faces from the owner toward one returned target and is kept for
        // DeleteEndEffect.
        if (null != targets && atkEffect)
        {
            for (int i = 0; i < targets.Count; ++i)
            {
                var diff = (targets[i].transform.position - _owner.transform.position).normalized;
                var effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("02_end_hit"), "AssetBundleCacheAutoDelete", _owner.transform.position);
                effect._RootObject.transform.forward = diff;
                _endHitEffects.Add(effect);
            }
        }
    }

    protected void UpdateLoop()
    {
        if(_isBodyAttack)
            Attack(false);
        // The loop ends when run time reaches 2 seconds or the move controller reports it is no
        // longer moving; otherwise run time grows by the frame time.
        if (_runTime >= _maxRunTime ||
            !_owner._MoveController.IsMoving)
        {
            ChangeEndState();
        }
        else
        {
            _runTime += Time.deltaTime;
        }
    }

    protected void ChangeEndState()
    {
        // Switching to End deletes the loop effect before creating the end effect and playing the
        // finish once.
        _state = State.End;
        DeleteLoopEffect();
        _endEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("02_end"), "AssetBundleCacheAutoDelete", _owner.transform);
        _owner._AnimationController.Play(GetSkillAnimationName() + "_end", WrapMode.Once);
    }

    protected void UpdateEnd()
    {
        if(_isBodyAttack)
            Attack(true);
        var isPlaying = _owner._AnimationController._IsPlaying;
        // When the finish animation is done, the owner changes to attack delay, and the effect
        // check below still runs in the same call.
        if (!isPlaying)
        {
            _owner.ChangeState(Constants.ObjectState.ActorAttackDelay);
        }

        if(null != _loopEffect)
        {
            // Deletes a remaining loop effect once its particles are no longer alive or the finish
            // animation has ended.
            if(false == _loopEffect._ParticleController.IsAlive || false == isPlaying)
            {
                SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_loopEffect.GetHashCode());
                _loopEffect = null;
            }
        }
    }

    private Vector3 GetMoveDestPos()
    {
        // Walks outward from the target along the owner-to-target direction in 0.0005 steps up to
        // 0.03, about 60 samples, and samples the NavMesh within one step at each point. The last
        // hit wins, so the result is the farthest sampled point past the target that lies on the
        // mesh; with no hit, the target's own position is returned. If owner and target share a
        // position, the direction is zero and every sample falls at the target.
        var diff = (_owner._TargetObject.transform.position - _owner.transform.position).normalized;

        float range = 0.03f;
        float curRange = 0f;
        float checkRange = 0.0005f;

        Vector3 result = _owner._TargetObject.transform.position;
        while (curRange <= range)
        {
            curRange += checkRange;
            var checkPos = _owner._TargetObject.transform.position + diff * curRange;

            NavMeshHit hit;
            if (NavMesh.SamplePosition(checkPos, out hit, checkRange, -1))
            {
                result = hit.position;
            }
        }

        return result;
    }

    public override void Update()
    {
        // Target delay is updated every frame; while the start delay is active, only UpdateDelay
        // runs and no phase advances.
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
        // The body attack helper's update runs after the phase update and only in Loop and End, so
        // a switch from Start to Loop updates it in that same frame.
        switch (_state)
        {
            case State.Loop:
            case State.End:
                if(null != _bodyAttackHelper)
                    _bodyAttackHelper.ManualUpdate();
                break;
        }
    }

    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(2);
    }

    public override void Leave()
    {
        base.Leave();
        DeleteLoopEffect();
        DeleteEndEffect();
        _owner._MoveController.Stop();
        _owner._NavAgentController.Stop();
        if (null != _startEffect)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEffect.GetHashCode());
            _startEffect = null;
        }
        // The radius is restored only when a positive value was saved and is then cleared, so a
        // second Leave without a new start changes nothing.
        if (_oriRadius > 0.0f)
            _owner._NavAgentController.radius = _oriRadius;
        _oriRadius = 0.0f;
        if (null != _bodyAttackHelper)
            _bodyAttackHelper.Reset();
        _isBodyAttack = false;
    }

    protected void DeleteLoopEffect()
    {
        if (null != _loopEffect)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_loopEffect.GetHashCode());
            _loopEffect = null;
        }
    }

    protected void DeleteEndEffect()
    {
        if (null != _endEffect)
        {
            // End and hit effects are deleted with a 1.0 argument, unlike the loop and start
            // effects, and the hit list is emptied afterward.
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_endEffect.GetHashCode(), 1.0f);
            _endEffect = null;
        }
        for (int i = _endHitEffects.Count - 1; i >= 0; --i)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_endHitEffects[i].GetHashCode(), 1.0f);
        }
        _endHitEffects.Clear();
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isHandling = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                var e = evt as AnimationEvent;
                switch (e._AniEventType)
                {
                    case AnimationEventType.Other:
                        switch (e._KeyName.ToLower())
                        {
                            // Animation events bracket the body-attack window: bodystart enables
                            // it and bodyend disables it.
                            case "bodystart":
                                _isBodyAttack = true;
                                break;
                            case "bodyend":
                                _isBodyAttack = false;
                                break;
                        }
                        break;
                    case AnimationEventType.SpawnEffect:
                        switch (e._KeyName.ToLower())
                        {
                            case "attack_02_1":
                                // The attack_02_1 event spawns the start effect, and the event
                                // still continues to the base handler.
                                _startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(e._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _owner.transform);
                                break;
                        }
                        break;
                }
                break;
        }
        if (isHandling)
            return isHandling;

        return base.OnMessage(senderObj, evt);
    }
}

/// <summary>
/// Skill 3 plays the third attack animation with an effect created at start, and it applies an
/// extra buff set when an Other animation event with a nonzero key index fires.
/// </summary>
public class BugbearSoldierSkillAction3State : MonsterSkillStateBase
{
    protected SimpleEffect _attackEffect = null;
    public BugbearSoldierSkillAction3State(MonsterRootBase owner) : base(owner)
    {
    }
    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(3);
    }

    public override void Enter()
    {
        base.Enter();
    }

    public override void StartSkillAnimation()
    {
        base.StartSkillAnimation();
        _attackEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("attack_03"), "AssetBundleCacheAutoDelete", _owner.transform);
    }

    public override void Leave()
    {
        base.Leave();
        _owner._NavAgentController.Stop();
        if (null != _attackEffect)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_attackEffect.GetHashCode());
            _attackEffect = null;
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isHandling = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                var e = evt as AnimationEvent;
                switch (e._AniEventType)
                {
                    case AnimationEventType.Other:
                        // Index 0 is left to the base handler; any other index is handled here and
                        // not passed on.
                        if (0 == e._KeyIndex)
                        {
                            isHandling = false;
                        }
                        else
                        {
                            // The buff set is read from the skill 3 code plus one, so a column
                            // value of 300 gives the buffs of 301. Only a non-empty list is
                            // cloned, attached to the owner as send-buff events and distributed
                            // through ObjectManager.
                            var skillDesc = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill3_code") + 1;
                            var skills = GameUtil.GetBuffs(skillDesc, _owner, null);

                            if (skills.Count > 0)
                            {
                                var list = GameUtil.CloneBuffList(skills);
                                _owner.SetSendBuffEvents(list);
                                SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(list);
                            }

                            isHandling = true;
                        }
                        break;
                }
                break;
        }
        if (isHandling)
            return isHandling;

        return base.OnMessage(senderObj, evt);
    }
}

/// <summary>
/// Skill 0 state that adds nothing to its shared base; only the elite subclass registers it.
/// </summary>
public class BugbearSoldierSkillAction0State : MonsterSkillAction5Base
{
    public BugbearSoldierSkillAction0State(MonsterRootBase owner) : base(owner)
    {
    }
}

public class BugbearSoldierAttackDelayState : MonsterAttackDelayState
{
    public BugbearSoldierAttackDelayState(MonsterRootBase owner) : base(owner)
    {
    }
}

public class BugbearSoldierDamagedState : MonsterDamagedState
{

    public BugbearSoldierDamagedState(MonsterRootBase owner) : base(owner)
    {
    }
}

public class BugbearSoldierKnockBackState : MonsterKnockBackState
{
    public BugbearSoldierKnockBackState(MonsterRootBase owner) : base(owner)
    {
    }
}

public class BugbearSoldierStunState : MonsterStunState
{
    public BugbearSoldierStunState(MonsterRootBase owner) : base(owner)
    {
    }

    protected override void SetAbnormalEffect()
    {
        _abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.StunEffect), "AssetBundleCacheAutoDelete", _owner.transform);
        // The stun effect is raised by the actor's height plus 0.003 and scaled by 1.3, so at
        // height 0.03 it sits 0.033 above the actor's position.
        _abnormalEffect.transform.position += new Vector3(0, _owner._Height + 0.003f, 0);
        _abnormalEffect.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
    }
}

public class BugbearSoldierReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
    public BugbearSoldierReturnToSpawnPosState(MonsterRootBase owner) : base(owner)
    {
    }
}

public class BugbearSoldierDieState : MonsterDieState
{

    public BugbearSoldierDieState(MonsterRootBase owner) : base(owner)
    {
    }
}
