/*
 * Drives a dash attack from animation events. The move key starts a forward dash with navigation
 * avoidance turned off, and moveend stops it and restores the saved avoidance settings. While
 * dashing, LateUpdate looks for targets within the owner's radius and distributes the skill's
 * buffs on first contact only. Leave deletes the smog and hit effects, restores avoidance if the
 * dash was still running, and stops all movement.
 */
using System;
using Constants;
using System.Collections.Generic;
using UnityEngine;
using OBTARIX;

public class PoisonMandrakeSkillAction4State : MonsterSkillStateBase
{
    /// <summary>
    /// True between the move and moveend events, or until Leave. It drives both the forward push in
    /// Update and the contact check in LateUpdate.
    /// </summary>
    bool _bMove;
    /// <summary>
    /// Set on first contact so a cast distributes its buffs once; StartSkillAnimation resets it.
    /// </summary>
    bool _bAttacked;

    /// <summary>
    /// Buff copies kept across casts. They are recloned from _BuffEvents only when null or empty,
    /// and their scope and angle are overwritten before every search.
    /// </summary>
    private List<BuffEvent> _tempBuffs;

    protected SimpleEffect _smogEffect;
    protected SimpleEffect _hitEffect;

    /// <summary>
    /// Avoidance settings captured on the move event, so moveend or Leave can put them back.
    /// </summary>
    private ObstacleAvoidanceType _orgAvoidanceType;
    private int _orgAvoidanceValue;

    public PoisonMandrakeSkillAction4State(MonsterRootBase owner) 
        : base(owner) {}

    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(4);
    }

    public override void Enter()
    {
        base.Enter();
        
    }

    public override void StartSkillAnimation()
    {
        base.StartSkillAnimation();

        _smogEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("atk4_smog"), "AssetBundleCacheAutoDelete", _owner.transform);
        // Moved under the EffectManager object, so it is no longer a child of the owner's
        // transform.
        _smogEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);

        _bAttacked = false;
    }

    public override void Update()
    {
        base.Update();

        // Dash speed is three times walk speed; with a walk speed of 2 the owner covers 6 units
        // per second along its facing.
        if(_bMove)
            _owner._MoveController.Move(_owner.transform.forward * _owner._WalkSpeed * 3f * Time.deltaTime);
    }

    public override void LateUpdate()
    {
        base.LateUpdate();

        // Contact is checked in LateUpdate, after Update has already moved the owner this frame.
        if (_bMove && !_bAttacked && _owner._TargetObject != null)
        {
            if (_tempBuffs == null || _tempBuffs.Count <= 0)
            {
                _tempBuffs = GameUtil.CloneBuffList(_BuffEvents);
            }

            var buffsCount = _tempBuffs.Count;
            for (int i = 0; i < buffsCount; ++i)
            {
                // Scope becomes the owner's radius and the angle a full circle, so a target within
                // that radius counts in any direction.
                _tempBuffs[i]._BuffScope = _owner._Radius;
                _tempBuffs[i]._BuffAngle = 360f;
            }
            
            var targetList = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(_tempBuffs, _owner.transform.position, _owner.transform.forward);

            // Buffs go out only when at least one target is found; otherwise the check repeats
            // next frame until the dash ends.
            if (targetList.Count > 0)
            {
                _owner.SetSendBuffEvents(_tempBuffs);

                SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(_tempBuffs);

                _bAttacked = true;

                _hitEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(CommonActorEffectPrefab.Hit_HeadButt), "AssetBundleCacheAutoDelete", _owner.transform);
                // The hit effect is placed at the target, nudged 0.01 units along the owner's
                // facing, then moved under the EffectManager transform so it does not follow the
                // owner.
                _hitEffect.transform.position = _owner._TargetObject.transform.position + _owner.transform.forward * 0.01f;
                _hitEffect.transform.parent = SingletonGameObjectBase<EffectManager>.Instance.transform;

            }

        }

    }

    public override void Leave()
    {
        base.Leave();

        if(_smogEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_smogEffect.GetHashCode());
            _smogEffect = null;
        }

        if(_hitEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_hitEffect.GetHashCode());
            _hitEffect = null;
        }
        
        // If moveend never arrived, the avoidance override is still in place, so it is undone here
        // before the flag is cleared.
        if(_bMove)
        {
            _owner._NavAgentController.obstacleAvoidanceType = _orgAvoidanceType;
            _owner._NavAgentController.avoidancePriority = _orgAvoidanceValue;
        }

        _bMove = false;
        _owner._MoveController.Stop();
        _owner._NavAgentController.Stop(false);
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        var wasMsg = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    var aniEvt = evt as AnimationEvent;
                    switch(aniEvt._AniEventType)
                    {
                        // Attack events are consumed without effect, so the base state's Attack
                        // handling never runs for this skill; buffs come only from the contact
                        // check.
                        case AnimationEventType.Attack:
                        {
                            wasMsg = true;
                            break;
                        }

                        case AnimationEventType.Other:
                        {
                            string animationKey = aniEvt._KeyName;
                            if (animationKey != null)
                            {
                                switch (animationKey)
                                {
                                    case "lookatend":
                                        {
                                            wasMsg = true;
                                        }
                                        break;

                                    case "move":
                                    {
                                        _orgAvoidanceType = _owner._NavAgentController.obstacleAvoidanceType;
                                        _orgAvoidanceValue = _owner._NavAgentController.avoidancePriority;
                                        _owner._NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
                                        // Both values are saved before the override, so moveend
                                        // and Leave restore the settings from before the dash.
                                        _owner._NavAgentController.avoidancePriority = 60;

                                        _bMove = true;
                                        wasMsg = true;
                                    }
                                    break;

                                    case "moveend":
                                    {
                                        if(_bMove)
                                        {
                                            _bMove = false;
                                        }

                                        _owner._NavAgentController.obstacleAvoidanceType = _orgAvoidanceType;
                                        _owner._NavAgentController.avoidancePriority = _orgAvoidanceValue;
                                        

                                        wasMsg = true;
                                    }
                                    break;
                                }
                            }

                            break;
                        }
                    }
                    break;
                }
        }

        if (wasMsg)
            return true;

        return base.OnMessage(senderObj, evt);
    }
}
