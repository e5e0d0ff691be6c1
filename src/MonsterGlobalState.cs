/*
 * Handles a monster's per-frame checks and incoming messages, whatever its action state. Update
 * first forces the die state for a dead owner. Outside ordered party play, it can send the monster
 * back to think based on its target's threat order, and lets idle monsters take the live target of
 * nearby monsters already in combat. CheckTarget then reacts to a dead target in real party play.
 * OnMessage turns damage notices into threat, applies buffs through IsTake and then the
 * _afterTakeBuff handler, and plays animation sounds.
 */
using Ralrerix;
using System.Collections.Generic;

public class MonsterGlobalState : BaseMonsterState
{
    /// <summary>
    /// Set to AfterTakeBuffNormal here; AfterTakeBuffBoss has the same signature and can be
    /// assigned instead, which adds the fury switch.
    /// </summary>
    protected System.Action<BuffEvent> _afterTakeBuff;

    public MonsterGlobalState(MonsterRootBase owner) : base(owner)
    {
        _afterTakeBuff = AfterTakeBuffNormal;
    }

    protected virtual void ChangeNextActionState()
    {
        // This sets _AbsoluteStatKey instead of calling ChangeState.
        _owner._AbsoluteStatKey = Constants.ObjectState.ActorNextActionThink;
    }

    protected virtual bool TargetOrderCheck()
    {
        // Holds only while the monster has a target and is in ActorSkillAction.
        if (_owner._TargetObject != null && _owner._StateMachine._CurrentKey != Constants.ObjectState.ActorNextActionThink && _owner._StateMachine._CurrentKey == Constants.ObjectState.ActorSkillAction)
        {
            return true;
        }
        return false;
    }

    private void CheckTarget()
    {
        if (_owner._IsDie)
        {
            return;
        }

        // This runs only in a real (not fake) party. A dead target is passed to SetThreat and the
        // monster moves to ready-order or to think, depending on IsPlayingByOrder.
        if(SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party && !SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty)
        {
            if (_owner._TargetObject != null && _owner._TargetObject._IsDie)
            {
                if (_owner.IsPlayingByOrder())
                {
                    // The current-state test keeps the state from being re-entered every frame
                    // while the target stays dead.
                    if( _owner._CurrentStateKey != Constants.ObjectState.ActorReadyOrder)
                    {
                        _owner.SetThreat(_owner._TargetObject);
                        _owner.ChangeState(Constants.ObjectState.ActorReadyOrder, true);
                    }
                }
                else
                {
                    if( _owner._CurrentStateKey != Constants.ObjectState.ActorNextActionThink)
                    {
                        _owner.SetThreat(_owner._TargetObject);
                        _owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
                    }
                }
            }
        }
    }

    public override void Update()
    {
        if (_owner._IsDie && _owner._CurrentStateKey != Constants.ObjectState.ActorDie)
        {
            // The return skips threat logic and CheckTarget in the frame that death is detected.
            _owner.ChangeState(Constants.ObjectState.ActorDie, true);
            return;
        }

        bool noPlayingByParty = true;
        // In party play driven by orders, the threat and target-switch logic below is skipped;
        // CheckTarget still runs.
        if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party && _owner.IsPlayingByOrder())
        {
            noPlayingByParty = false;
        }

        if (noPlayingByParty)
        {
            // When the current target's order level in the threat list is above 1, the monster is
            // sent back to think.
            if (TargetOrderCheck() && _owner._ThreatLevelList.GetOrderLevel(_owner._TargetObject._UniqueCode) > 1)
            {
                ChangeNextActionState();
            }

            // Only monsters that are starting, idle, or waiting for orders out of combat pull
            // threat from their neighbours.
            if (_owner._StateMachine._CurrentKey == Constants.ObjectState.ActorStart ||
            _owner._StateMachine._CurrentKey == Constants.ObjectState.ActorIdle ||
            (_owner._StateMachine._CurrentKey == Constants.ObjectState.ActorReadyOrder && !_owner._IsCombat))
            {
                // This scans every object within _NotifySight in the owner's own force group, in
                // all directions.
                List<ObjectBase> findList = SingletonGameObjectBase<ObjectManager>.Instance.FindObjectList(_owner, _owner._NotifySight, _owner._ForceGroup, 360f, 0.099999994f, Constants.ObjectType.All, false);

                for (int i = 0, cnt = findList.Count; i < cnt; i++)
                {
                    if (GameUtil.IsMarked((int)findList[i]._ObjectType, (int)Constants.ObjectType.Actor) == false)
                    {
                        continue;
                    }

                    MonsterRootBase monsterRootBase = findList[i] as MonsterRootBase;

                    if (monsterRootBase == null)
                    {
                        continue;
                    }

                    // The owner adopts the target of any neighbouring monster that is in combat
                    // and whose target is alive.
                    if (monsterRootBase._IsCombat && GameUtil.IsMarked((int)monsterRootBase._ExistType, (int)Constants.ActorExistType.Monster) && monsterRootBase._TargetObject != null && !monsterRootBase._TargetObject._IsDie)
                    {
                        _owner.SetThreat(monsterRootBase._TargetObject);
                    }
                }
            }
        }
       
        // This runs even when the party-order branch above was skipped.
        CheckTarget();
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool bExit = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AppriseDamagedEvent:
                bool noNetMasterParty = true;
                // In party play, only the network master turns damage into threat; other clients
                // still report the event as handled.
                if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party && !SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster)
                {
                    noNetMasterParty = false;
                }

                if (noNetMasterParty)
                {
                    switch (_owner._StateMachine._CurrentKey)
                    {
                        case Constants.ObjectState.ActorIdle:
                        case Constants.ObjectState.ActorNextActionThink:
                        case Constants.ObjectState.ActorStart:
                        // Threat from damage is taken only in these calm states; a monster busy
                        // with another action keeps its target.
                        case Constants.ObjectState.ActorReadyOrder:

                            AppriseDamagedEvent destEvent = evt as AppriseDamagedEvent;

                            if (destEvent != null)
                            {
                                _owner.SetThreat(destEvent._Attacker);
                            }
                            break;
                    }
                }
                bExit = true;
                break;

            case CommonEventType.BuffEvent:
                BuffEvent buffEvent = evt as BuffEvent;
                // Buffs are reported handled even when IsTake rejects them.
                TakeBuff(buffEvent);
                bExit = true;
                break;
            case CommonEventType.AnimationEvent:
                AnimationEvent animEvent = evt as AnimationEvent;
                switch (animEvent._AniEventType)
                {
                    // Only PlaySound animation events are consumed; any other animation event
                    // returns false.
                    case AnimationEventType.PlaySound:
                        _owner._ObjectAudioController.PlaySound(animEvent);
                        bExit = true;
                        break;
                }
                break;
        }

        return bExit;
    }

    protected virtual void TakeBuff(BuffEvent buffEvent)
    {
        if (IsTake(buffEvent) == false)
        {
            return;
        }

        // Runs only after IsTake has already applied the buff to the owner.
        if (_afterTakeBuff != null)
        {
            _afterTakeBuff(buffEvent);
        }
    }

    protected virtual void ChangeFuryState()
    {
        SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(550403, "AssetBundleCacheAutoDelete", _owner.transform);
        // The effect spawns at the monster and is then moved under the EffectManager transform, so
        // it no longer follows the monster.
        effect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.transform);

        // The channels 71, 17 and 17 out of 255 give a dark red tint that becomes the fader's base
        // colour.
        UnityEngine.Color furyColor = new UnityEngine.Color(71.0f / 255.0f, 17.0f / 255.0f, 17.0f / 255.0f);
        _owner._ColorFader.ChangeOriginalColor(furyColor);

        // A notice is shown only for a positive fury message code.
        if (_owner._furyMentCode > 0)
        {
            UINotice notice = UINotice.Create();
            notice.ShowNotice(_owner._furyMentCode);
        }
    }

    public void ChangeFury()
    {
        ChangeFuryState();
    }
    /// <summary>
    /// The checks run in order, and only a buff that passes all of them is applied through
    /// _owner.TakeBuff, so a true result means the buff is already in effect.
    /// </summary>
    protected bool IsTake(BuffEvent buffEvent)
    {
        if (buffEvent == null)
        {
            return false;
        }

        if (_owner._IsDie)
        {
            return false;
        }

        if (_owner._CurrentStateKey == Constants.ObjectState.ActorDie)
        {
            return false;
        }

        if (_owner.CheckTakeBuff(buffEvent) == false)
        {
            return false;
        }

        _owner.TakeBuff(buffEvent);

        return true;
    }

    protected void AfterTakeBuffNormal(BuffEvent buffEvent)
    {
        // Only damage buffs trigger a reaction; other buffs end here.
        if (buffEvent != null && Buff.IsDamageBuff(buffEvent._BuffCode))
        {
            switch (_owner._CurrentStateKey)
            {
                // Stone, frozen, fear and stun skip the turn toward the attacker but still reach
                // the damaged-motion check below.
                case Constants.ObjectState.ActorStone:
                case Constants.ObjectState.ActorFrozen:
                case Constants.ObjectState.ActorFear:
                case Constants.ObjectState.ActorStun:
                    break;
                
                default:

                    if (_owner._IsLookAttacker && buffEvent._BuffEventType != BuffEventType.ProjectileDamage)
                    {
                        // The rotation reads the position carried by the incoming buff when it
                        // has one.
                        if (buffEvent._TargetPos != null)
                        {
                            // The owner's own y is kept so the monster turns only around the
                            // vertical axis.
                            _owner.transform.LookAt(new UnityEngine.Vector3(buffEvent._TargetPos.Value.x, _owner.transform.position.y, buffEvent._TargetPos.Value.z));
                        }
                        else
                        {
                            _owner.transform.LookAt(new UnityEngine.Vector3(buffEvent._Owner.transform.position.x, _owner.transform.position.y, buffEvent._Owner.transform.position.z));
                        }
                    }
                    break;
            }

            if (_owner._IsDie == false)
            {
                // The damaged motion plays only when CheckChangeDamageMotionState allows it.
                if (_owner.CheckChangeDamageMotionState() == false)
                {
                    return;
                }
                
                _owner.ChangeState(Constants.ObjectState.ActorDamaged, true);
            }
        }
    }

    protected void AfterTakeBuffBoss(BuffEvent buffEvent)
    {
        // This variant has no null or control-state checks, and LookAt aims at the attacker's
        // transform directly, keeping its height.
        if (Buff.IsDamageBuff(buffEvent._BuffCode))
        {
            if (_owner._IsLookAttacker)
            {
                _owner.transform.LookAt(buffEvent._Owner.transform);
            }
            
            if (_owner._IsDie == false)
            {
                // The first hit that brings HP to _changeFuryHp or below triggers fury and
                // returns, so that hit plays no damaged motion. With _changeFuryHp 500 and HP
                // dropping to 480, fury starts once and the flag sends later hits to the motion
                // check.
                if (_owner._bFuryState == false && _owner._CurrentHp <= _owner._changeFuryHp)
                {
                    ChangeFuryState();
                    _owner._bFuryState = true;
                    return;
                }
                
                if (_owner.CheckChangeDamageMotionState() == false)
                {
                    return;
                }
                _owner.ChangeState(Constants.ObjectState.ActorDamaged, true);
            }
        }
    }
}
