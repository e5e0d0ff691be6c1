/*
 * Mirrors the auto-battle knockback dash for a network puppet assassin, reaching the owner through
 * the state handler. Enter drops the nav agent's avoidance priority to 35 and loads the awakened
 * follow-up buffs. It also reshapes a clone of the owner's knockback buffs into a forward
 * rectangle aimed at the nav-mesh warp point. Each Attack event distributes those buffs to the
 * targets found. On a hit it also spawns a hit effect, plays a sound and sends fresh copies of the
 * follow-up buffs. EndAni moves the puppet to the warp point, and Leave undoes the priority, buff
 * lists and effect.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class P2PPuppetAssassinKnockBackAttackState : P2PPuppetPlayerKnockBackAttackState
{
    // 넉백 공격시 좌우로 최대한 움직이는 거리.
    protected float _maxMoveLength = 0.06f;
    /// <summary>
    /// Scope of the rectangle given to every reshaped buff, alongside _maxMoveLength as its reach.
    /// </summary>
    protected float _maxScope = 0.03f;

    /// <summary>
    /// Effect created by the knockbackattack spawn event; Leave deletes it.
    /// </summary>
    protected SimpleEffect _attackEffect;
    protected int _DefaultAvoidancePriority;
    /// <summary>
    /// Priority from before Enter lowered it; reset to -1 once Leave has restored it.
    /// </summary>
    protected int _OrgAvoidancePriority;

    /// <summary>
    /// Reshaped clone used for this attack only; Leave nulls it, so the next Enter clones and aims
    /// it again from the new position.
    /// </summary>
    protected List<BuffEvent> _tempBuffs;
    protected List<BuffEvent> _subKnockBackEvents;

    public P2PPuppetAssassinKnockBackAttackState(P2PPuppetStateHandler handler)
        : base(handler)
    { }




    /// <summary>
    /// Walks forward in 0.01 steps from 0 while the step stays within _maxMoveLength, asking the
    /// nav mesh for a path to each point. It returns the point where a path first cannot be found,
    /// or the last point tried when every path succeeds. For example, a failure at 0.04 returns the
    /// point 0.04 ahead.
    /// </summary>
    protected Vector3 GetWarpPos()
    {
        NavMeshPath path = new NavMeshPath();
        float accDistance = 0f;
        float addDistance = 0.01f;
        Vector3 endPos = _handler._Owner.transform.position;

        while (accDistance <= _maxMoveLength)
        {
            endPos = _handler._Owner.transform.position + _handler._Owner.transform.forward * accDistance;

            if (!UnityEngine.NavMesh.CalculatePath(_handler._Owner.transform.position, endPos, _handler._Owner._NavAgentController.walkableMask, path))
            {
                break;
            }

            accDistance += addDistance;
        }

        return endPos;
    }


    public override void Enter()
    {
        base.Enter();
        // 35 is this state's fixed priority during the dash; Leave restores the stored original.
        _DefaultAvoidancePriority = 35;
        _OrgAvoidancePriority = _handler._Owner._NavAgentController._Agent.avoidancePriority;
        _handler._Owner._NavAgentController._Agent.avoidancePriority = _DefaultAvoidancePriority;

        // Loaded only when null, which is once per entry because Leave clears it.
        if (_subKnockBackEvents == null)
        {
            // 각성 넉백공격용 버프 세팅
            _subKnockBackEvents = GameUtil.GetBuffs(321992002, _handler._Owner);
        }

        if (_tempBuffs == null)
        {
            // 원본 버프 세팅.
            _tempBuffs = GameUtil.CloneBuffList(_handler._Owner._KnockBackAttackBuffs);

            // 워프 거리.
            float warpMovement = Vector3.Distance(_handler._Owner.transform.position, GetWarpPos());
            // 히트 위치.
            Vector3 targetPos = _handler._Owner.transform.position + (_handler._Owner.transform.forward * warpMovement);

            // 버프 변경
            for (int i = 0; i < _tempBuffs.Count; i++)
            {
                // Each clone is reshaped identically; a warp stopping 0.05 ahead aims every buff
                // 0.05 along the puppet's forward line.
                _tempBuffs[i]._BuffAreaType = BuffAreaType.Rectangle;
                _tempBuffs[i]._BuffReach = _maxMoveLength;
                _tempBuffs[i]._BuffScope = _maxScope;
                _tempBuffs[i]._TargetPos = targetPos;
            }

            // The reshaped list becomes the puppet's outgoing buff events for this attack.
            _handler._Owner.SetSendBuffEvents(_tempBuffs);
        }
    }

    public override void Leave()
    {
        base.Leave();

        _tempBuffs = null;
        _subKnockBackEvents = null;

        // Restores the saved priority at most once per entry, guarded by the -1 marker.
        if (_OrgAvoidancePriority != -1)
        {
            _handler._Owner._NavAgentController._Agent.avoidancePriority = _OrgAvoidancePriority;
            _OrgAvoidancePriority = -1;
        }

        if (_attackEffect != null)
        {
            // Deletes the spawned attack effect through the effect manager and drops the
            // reference, so a later Leave does nothing here.
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_attackEffect.GetHashCode());
            _attackEffect = null;
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isProc = false;

        if (evt != null)
        {
            switch (evt._commonEventType)
            {
                case CommonEventType.AnimationEvent:
                    {
                        AnimationEvent aniEvt = evt as AnimationEvent;
                        switch (aniEvt._AniEventType)
                        {
                            case AnimationEventType.Attack:
                                {
                                    // 실제 타격 대상부터 체크
                                    List<ObjectBase> targetObjects = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(_tempBuffs);
                                    // Found targets trigger the hit effect, sound and awakened
                                    // buffs; the reshaped buffs are distributed to the found list
                                    // in both cases.
                                    if (targetObjects.Count > 0)
                                    {
                                        // 타격 이펙트 생성.
                                        SimpleEffect hitEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_handler._Owner.GetEffectPathKey("knockback_hit"), "AssetBundleCacheAutoDelete", _handler._Owner.transform);
                                        // Skipped when the effect manager returned no usable
                                        // effect.
                                        if (hitEffect)
                                        {
                                            // Reparented away from the puppet so the effect stays
                                            // where it spawned, then scheduled for deletion with a
                                            // 1.5 delay.
                                            hitEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
                                            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(hitEffect.GetHashCode(), 1.5f);
                                        }
										SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(453936, 1f, false);

                                        // 버프 이벤트 생성
                                        List<BuffEvent> curAwakeEvents = GameUtil.CloneBuffList(_subKnockBackEvents);
                                        // Each hit registers and distributes its own new clone, so
                                        // the stored follow-up list is never sent directly.
                                        _handler._Owner.SetSendBuffEvents(curAwakeEvents);

                                        // 버프 분배.
                                        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(curAwakeEvents);
                                    }

                                    // 원본 이벤트 재사용을 위한 기존 이벤트 분배 처리
                                    SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvents(targetObjects, _tempBuffs);

                                    isProc = true;
                                    break;
                                }
                            case AnimationEventType.EndAni:
                                {
                                    // The dash step moves the puppet the offset to a warp point
                                    // recomputed from its current position. isProc stays false, so
                                    // the base state also gets EndAni.
                                    Vector3 endPos = GetWarpPos();
                                    _handler._Owner._NavAgentController.Move(endPos - _handler._Owner.transform.position);
                                    break;
                                }
                            case AnimationEventType.SpawnEffect:
                                {
                                    // Only the knockbackattack key is consumed here; other spawn
                                    // keys reach the base state.
                                    switch (aniEvt._KeyName.ToLower())
                                    {
                                        case "knockbackattack":
                                            {
                                                _attackEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_handler._Owner.GetEffectPathKey(aniEvt._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _handler._Owner.transform);
                                                isProc = true;
                                                break;
                                            }
                                    }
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
        }

        // Handled events end here; all others, including a null event, go to the base state.
        if (isProc)
            return true;

        return base.OnMessage(senderObj, evt);
    }
}
