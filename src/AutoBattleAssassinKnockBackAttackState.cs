/*
 * Runs the assassin's auto-battle knockback attack as a short forward dash with a rectangular hit
 * zone. Enter lowers the nav agent's avoidance priority and loads the awakened follow-up buffs. It
 * also clones the owner's knockback buffs and reshapes them into a rectangle aimed at the point
 * GetWarpPos reaches on the nav mesh. Attack events hit with these buffs. Only when targets are
 * found do they add a hit effect, a sound and fresh copies of the follow-up buffs. EndAni moves
 * the owner to the warp point. Leave clears the buff lists, restores the priority and removes the
 * spawned effect.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AutoBattleAssassinKnockBackAttackState : AutoBattlePlayerKnockBackAttackState
{
    // 넉백 공격시 좌우로 최대한 움직이는 거리.
    protected float _maxMoveLength = 0.06f;
    /// <summary>
    /// Used as the rectangle's scope for every reshaped buff, paired with _maxMoveLength as its
    /// reach.
    /// </summary>
    protected float _maxScope = 0.03f;


    protected SimpleEffect _attackEffect;
    protected int _DefaultAvoidancePriority;
    /// <summary>
    /// Avoidance priority saved on Enter; -1 marks it as already restored, so Leave writes it back
    /// only once.
    /// </summary>
    protected int _OrgAvoidancePriority;

    /// <summary>
    /// Per-entry copy of the owner's knockback buffs; null means Enter must rebuild it. Leave nulls
    /// it, so each attack starts from the owner's current buffs and position.
    /// </summary>
    protected List<BuffEvent> _tempBuffs;
    protected List<BuffEvent> _subKnockBackEvents;

    public AutoBattleAssassinKnockBackAttackState(Player owner)
        : base(owner)
    { }




    /// <summary>
    /// Probes forward from the owner in 0.01 steps (0, 0.01, 0.02 …) while the distance stays
    /// within _maxMoveLength, which is at most seven probes for 0.06. Each probe asks the nav mesh
    /// for a path from the current position. The first failure stops the loop with endPos at that
    /// failing probe; if every probe succeeds, endPos is the last one tried. The result lies on the
    /// owner's forward line.
    /// </summary>
    protected Vector3 GetWarpPos()
    {
        NavMeshPath path = new NavMeshPath();
        float accDistance = 0f;
        float addDistance = 0.01f;
        Vector3 endPos = _owner.transform.position;

        while (accDistance <= _maxMoveLength)
        {
            endPos = _owner.transform.position + _owner.transform.forward * accDistance;

            if (!UnityEngine.NavMesh.CalculatePath(_owner.transform.position, endPos, _owner._NavAgentController.walkableMask, path))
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
        // 35 is this state's fixed priority for the dash; the original is kept so Leave can put it
        // back.
        _DefaultAvoidancePriority = 35;
        _OrgAvoidancePriority = _owner._NavAgentController._Agent.avoidancePriority;
        _owner._NavAgentController._Agent.avoidancePriority = _DefaultAvoidancePriority;

        // The awakened follow-up buffs are loaded once per entry, because Leave resets the list to
        // null.
        if (_subKnockBackEvents == null)
        {
            // 각성 넉백공격용 버프 세팅
            _subKnockBackEvents = GameUtil.GetBuffs(321992002, _owner);

        }


        if (_tempBuffs == null)
        {   
            // 원본 버프 세팅.
            _tempBuffs = GameUtil.CloneBuffList(_owner._KnockBackAttackBuffs);

            // 워프 거리.
            float warpMovement = Vector3.Distance(_owner.transform.position, GetWarpPos());
            // 히트 위치.
            Vector3 targetPos = _owner.transform.position + (_owner.transform.forward * warpMovement);

            // 버프 변경
            for (int i = 0; i < _tempBuffs.Count; i++)
            {
                // Every cloned buff becomes a rectangle of reach _maxMoveLength and scope
                // _maxScope aimed at the warp point. For example, a warp that stops 0.03 ahead
                // puts the target position 0.03 along the forward line.
                _tempBuffs[i]._BuffAreaType = BuffAreaType.Rectangle;
                _tempBuffs[i]._BuffReach = _maxMoveLength;
                _tempBuffs[i]._BuffScope = _maxScope;
                _tempBuffs[i]._TargetPos = targetPos;
            }

            // Registers the reshaped list as the owner's outgoing buff events for this attack.
            _owner.SetSendBuffEvents(_tempBuffs);
        }
    }

    public override void Leave()
    {
        base.Leave();

        _tempBuffs = null;
        _subKnockBackEvents = null;

        // The -1 check restores the saved priority only once, even if Leave runs again before
        // another Enter.
        if (_OrgAvoidancePriority != -1)
        {
            _owner._NavAgentController._Agent.avoidancePriority = _OrgAvoidancePriority;
            _OrgAvoidancePriority = -1;
        }

        if (_attackEffect != null)
        {
            // Deletes the spawn effect through the effect manager by its hash code and drops the
            // reference, so a repeated Leave skips this.
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_attackEffect.GetHashCode());
            _attackEffect = null;
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isProc = false;

        if (null != evt)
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
                                    // Hit feedback and the awakened follow-up only happen when the
                                    // reshaped buffs find targets; the reshaped buffs are
                                    // distributed to the found list either way.
                                    if (targetObjects.Count > 0)
                                    {
                                        // 타격 이펙트 생성.
                                        SimpleEffect hitEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("knockback_hit"), "AssetBundleCacheAutoDelete", _owner.transform);
                                        // Unity's object truth test rejects a missing or destroyed
                                        // effect.
                                        if (hitEffect)
                                        {
                                            // Moving the hit effect under the effect manager keeps
                                            // it in place instead of following the owner; it is
                                            // then deleted with a 1.5 delay.
                                            hitEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
                                            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(hitEffect.GetHashCode(), 1.5f);
                                        }
										SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(453936, 1f, false);

                                        // 버프 이벤트 생성
                                        List<BuffEvent> curAwakeEvents = GameUtil.CloneBuffList(_subKnockBackEvents);
                                        // The clone made just above is registered and distributed,
                                        // so repeated hits never hand out the stored
                                        // _subKnockBackEvents list itself.
                                        _owner.SetSendBuffEvents(curAwakeEvents);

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
                                    // EndAni performs the dash by moving the owner the offset to a
                                    // freshly computed warp point. This case leaves isProc false,
                                    // so the base state also receives the event.
                                    Vector3 endPos = GetWarpPos();
                                    _owner._NavAgentController.Move(endPos - _owner.transform.position);
                                    break;
                                }
                            case AnimationEventType.SpawnEffect:
                                {
                                    // Only the knockbackattack spawn key is handled here, keeping
                                    // the effect for Leave to delete; any other key falls through
                                    // to the base state.
                                    switch (aniEvt._KeyName.ToLower())
                                    {
                                        case "knockbackattack":
                                            {
                                                _attackEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(aniEvt._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _owner.transform);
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

        // Handled events stop here; everything else, including a null event, goes to the base
        // state.
        if (isProc)
            return true;

        return base.OnMessage(senderObj, evt);
    }
}
