/*
 * Defines the knight's behaviour states for two state machines. The puppet states are driven by a
 * P2PPuppetStateHandler and reach the knight through _handler._Owner. The auto-battle states hold
 * the Player directly. Each state gets Enter, then Update every frame and OnMessage for animation
 * events, then Leave, and the states with logic clone buff lists, search targets, distribute buffs
 * and spawn or delete effects there. Both attack states share one attack effect stored on the
 * KnightBase owner, and they pause the swing through the owner's _SpasticityTime when a hit lands
 * on a shattering object.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Run attack for the puppet knight. The StartAni event captures a list of targets. Update turns
/// them into directional hit effects one per frame, and Leave spawns any that are left before it
/// deletes every effect this state created.
/// </summary>
public class P2PPuppetKnightRunAttackState : P2PPuppetPlayerRunAttackState
{
    /// <summary>
    /// Set by the "runattack" SpawnEffect event and created under the owner's transform; Leave
    /// deletes it and sets it back to null.
    /// </summary>
    protected SimpleEffect _attackEffect = null;

    /// <summary>
    /// Every effect made by MakeEffect is added here so that Leave can delete them all by hash
    /// code.
    /// </summary>
    protected List<SimpleEffect> _hitEffects01 = new List<SimpleEffect>();

    /// <summary>
    /// Targets still waiting for a hit effect. StartAni replaces the whole list, and Update drains
    /// it from the front.
    /// </summary>
    protected List<ObjectBase> _targets = new List<ObjectBase>();

    public P2PPuppetKnightRunAttackState(P2PPuppetStateHandler handler) : base(handler) { }

    public override void Update()
    {
        base.Update();
        // Only one effect is spawned per frame. With three targets the effects appear on three
        // consecutive frames, in the order the search returned them.
        if (_targets.Count > 0)
        {
            MakeEffect(_targets[0]);
            _targets.RemoveAt(0);
        }
    }

    /// <summary>
    /// Null targets are skipped. Otherwise the direction from the knight to the target is
    /// normalized and becomes the effect's forward, so the effect points at the target.
    /// </summary>
    protected void MakeEffect(ObjectBase obj)
    {
        if (obj == null)
        {
            return;
        }
        Vector3 rot = (obj.transform.position - _handler._Owner.transform.position).normalized;
        // Uses the position overload of CreateEffect with the knight's current position, unlike
        // the transform overload used for _attackEffect.
        SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(565503, "AssetBundleCacheAutoDelete", _handler._Owner.transform.position);
        effect._RootObject.transform.forward = rot;
        _hitEffects01.Add(effect);
    }

    /// <summary>
    /// Handles the SpawnEffect key "runattack" and StartAni. Every other event or key leaves isWork
    /// false and falls through to the base state. A null event returns false without reaching the
    /// base.
    /// </summary>
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        if (evt == null)
        {
            return false;
        }
        bool isWork = false;
        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    // Assumes that an event tagged AnimationEvent is an AnimationEvent instance;
                    // otherwise aniEvt is null and the next line throws.
                    AnimationEvent aniEvt = evt as AnimationEvent;
                    switch (aniEvt._AniEventType)
                    {
                        case AnimationEventType.SpawnEffect:
                            // The key is compared in lower case, and the same lowercased key is
                            // used to look up the effect path.
                            switch (aniEvt._KeyName.ToLower())
                            {
                                case "runattack":
                                    {
                                        // If this event fires twice, the earlier reference is
                                        // overwritten, and Leave only deletes the one stored last.
                                        _attackEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_handler._Owner.GetEffectPathKey(aniEvt._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _handler._Owner.transform);
                                        isWork = true;
                                    }
                                    break;
                            }
                            break;
                        case AnimationEventType.StartAni:
                            {
                                // Works on a clone of the owner's run-attack buffs. The clone is
                                // handed to the owner with SetSendBuffEvents and is then used for
                                // the target search.
                                List<BuffEvent> buffEvents = GameUtil.CloneBuffList(_handler._Owner._RunAttackBuffs);
                                _handler._Owner.SetSendBuffEvents(buffEvents);
                                // Replaces the pending queue, so targets from an earlier StartAni
                                // that were not yet drained are dropped.
                                _targets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(buffEvents);
                                isWork = true;
                            }
                            break;
                    }
                }
                break;
        }
        if (!isWork)
        {
            return base.OnMessage(senderObj, evt);
        }
        return isWork;
    }

    /// <summary>
    /// Runs base.Leave first. It then makes an effect for every target still queued, so each
    /// captured target gets one even if the state ends early.
    /// </summary>
    public override void Leave()
    {
        base.Leave();

        // Effects made in this loop go into _hitEffects01, so the deletion loop below removes them
        // in the same call.
        for (int i = 0; i < _targets.Count; i++)
        {
            MakeEffect(_targets[i]);
        }
        _targets.Clear();

        // EffectManager identifies effects by their hash code. The list is cleared afterwards so a
        // later entry starts empty.
        for (int i = _hitEffects01.Count - 1; i >= 0; i--)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_hitEffects01[i].GetHashCode());
        }
        _hitEffects01.Clear();

        if (_attackEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_attackEffect.GetHashCode());
            _attackEffect = null;
        }
    }
}

/// <summary>
/// One combo swing for the puppet knight. It plays the body clip and the matching clip on the
/// shared attack effect for _CurAttackCount. On Attack events it applies damage buffs, and it
/// freezes both clips while a shattering object is being hit.
/// </summary>
public class P2PPuppetKnightAttackState : P2PPuppetPlayerAttackState
{
    /// <summary>
    /// Remaining seconds of the attack clip, taken from the return value of
    /// AnimationController.Play.
    /// </summary>
    protected float _attackAniTime;
    /// <summary>
    /// Written by SetActionValue and reset to true by ResetValue.
    /// </summary>
    protected bool _isResetCount = true;
    protected bool _isSpasticity = false; // 경직 타격을 해서 대기 중 여부
    protected float _addForce = 0f;

    /// <summary>
    /// Both fields refer to the same owner object. _knight holds the shared attack effect, while
    /// _knightRoot provides the spasticity timer, the next-attack flag, the animation controller
    /// and the transform.
    /// </summary>
    protected P2PPuppetKnight _knightRoot = null;
    protected KnightBase _knight = null;

    /// <summary>
    /// The owner must be a KnightBase, otherwise _knight is null and the effect check throws. The
    /// attack effect is only created when the knight has none, so every state built for the same
    /// knight reuses one effect. A new effect starts on the idle clip.
    /// </summary>
    public P2PPuppetKnightAttackState(P2PPuppetStateHandler handler) : base(handler)
    {
        if (_knight == null)
        {
            _knight = handler._Owner as KnightBase;
        }
        _knightRoot = handler._Owner.GetComponent<P2PPuppetKnight>();

        if (_knight._AttackEffect == null)
        {
            _knight.SetAttackEffect(SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_handler._Owner.GetEffectPathKey("default"), "AssetBundleCacheAutoDelete", _handler._Owner.transform));
            if (_knight._AttackEffect.animation != null)
            {
                _knight._AttackEffect.animation.Play("knight_idle_effect");
            }
        }
    }

    /// <summary>
    /// Reads only the first argument and only when it is a bool; any other type is ignored. An
    /// empty array throws IndexOutOfRangeException.
    /// </summary>
    public override void SetActionValue(params object[] args)
    {
        if (args[0] is bool)
        {
            _isResetCount = (bool)args[0];
        }
    }

    /// <summary>
    /// Called from Enter so that every swing starts unfrozen, with a zero timer and force and with
    /// the next-attack flag cleared.
    /// </summary>
    private void ResetValue()
    {
        _knightRoot._isNextAttack = false;
        _attackAniTime = 0f;
        _isSpasticity = false;
        _isResetCount = true;
        _addForce = 0f;
    }

    /// <summary>
    /// Order matters. The effect is reset and movement stopped before the flags are cleared, and
    /// the clip is played last so that _attackAniTime is not zeroed by ResetValue.
    /// </summary>
    public override void Enter()
    {
        base.Enter();
        _knight.ResetAttackEffect();
        _handler._Owner._MoveController.Stop();
        ResetValue();
        // Play
        _attackAniTime = _handler._Owner._AnimationController.Play("attack_" + _handler._Owner._CurAttackCount.ToString("000"), _handler._Owner._AtkSpeed, WrapMode.Once, false);
        _knight._AttackEffect._RootObject.SetActive(true);
        _knight._AttackEffect._RootObject.SetActive(true);
        // With _CurAttackCount 2, the body clip is "attack_002" and the effect clip is
        // "knight_atk02_effect". Both run at _AtkSpeed so the effect stays in step with the swing.
        string effectClipName = "knight_atk" + _handler._Owner._CurAttackCount.ToString("00") + "_effect";
        // Without an Animation component, the effect root is still activated but no effect clip is
        // set or played.
        if (_knight._AttackEffect.animation == null)
        {
            return;
        }
        // The effect's Animation must contain a clip with this name for each combo count; the
        // indexer is used without a check.
        _knight._AttackEffect.animation[effectClipName].speed = _handler._Owner._AtkSpeed;
        _knight._AttackEffect.animation[effectClipName].wrapMode = WrapMode.Once;
        // The clip is assigned as the default and Play() with no arguments starts it once.
        _knight._AttackEffect.animation.clip = _knight._AttackEffect.animation.GetClip("knight_atk" + _handler._Owner._CurAttackCount.ToString("00") + "_effect");
        _knight._AttackEffect.animation.Play();
    }

    /// <summary>
    /// Ends a freeze. The state only sets _SpasticityTime and waits for it to reach zero. At that
    /// point both clips get _AtkSpeed back, undoing the zero speed set in OnMessage.
    /// </summary>
    public override void Update()
    {
        base.Update();
        if (_isSpasticity)
        {
            if (_knightRoot._SpasticityTime <= 0f)
            {
                _isSpasticity = false;
                _knightRoot._AnimationController.SetCureentClipSpeed(_knightRoot._AtkSpeed);
                if (_knight._AttackEffect != null)
                {
                    _knight._AttackEffect.SetAnimationSpeed(_knightRoot._AtkSpeed);
                }
            }
        }
        // The attack timer only counts down while not frozen and while the clip plays, so a frozen
        // swing lengthens the state instead of cutting it short.
        if (_knightRoot._SpasticityTime <= 0f && _attackAniTime > 0f)
        {
            // While a clip speed of zero is reported, the timer does not advance either.
            if (_knightRoot._AnimationController.GetAnimaionSpeed() > 0f)
            {
                _attackAniTime -= Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Handles only the Attack animation event. Every other event goes to the base state, and a
    /// null event returns false.
    /// </summary>
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        if (evt == null)
        {
            return false;
        }
        bool isWork = false;
        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent aniEvt = evt as AnimationEvent;
                    switch (aniEvt._AniEventType)
                    {
                        case AnimationEventType.Attack:
                            {
                                // 현재는 P2P의 경직 체크를 하지 않고 있으므로 이걸 하면 안 됨.
                                if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.PVP)
                                {
                                    return true;
                                }
                                // Gets the buff list for this hit of the clip, selected by the
                                // event's key index.
                                List<BuffEvent> attackBuffs = _knightRoot.GetAttackDamage(aniEvt._KeyIndex);
                                for (int i = 0; i < attackBuffs.Count; i++)
                                {
                                    BuffEvent buffEvt = attackBuffs[i];
                                    // Only damage buffs take part in the target search used for
                                    // the freeze check. All buffs, damage or not, are distributed
                                    // by the switch further down.
                                    if (Buff.IsDamageBuff(buffEvt._BuffCode))
                                    {
                                        List<ObjectBase> targetObjs = null;
                                        // The search origin depends on the key. For keys 1, 2 and
                                        // 4 the origin sits 0.01 units behind the knight. For keys
                                        // 5 and 6 it is pulled back by 40% of the buff's reach, so
                                        // a reach of 5 puts it 2 units behind. Other keys use the
                                        // buff's own search.
                                        switch (aniEvt._KeyIndex)
                                        {
                                            case 1:
                                            case 2:
                                            case 4:
                                                targetObjs = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(buffEvt, _knightRoot.transform.position - _knightRoot.transform.forward * 1f * 0.01f, _knightRoot.transform.forward);
                                                break;
                                            case 5:
                                            case 6:
                                                targetObjs = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(buffEvt, _knightRoot.transform.position - _knightRoot.transform.forward * buffEvt._BuffReach * 0.4f, _knightRoot.transform.forward);
                                                break;
                                            default:
                                                targetObjs = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(buffEvt);
                                                break;
                                        }
                                        // One shattering object among the targets is enough to
                                        // trigger the freeze.
                                        bool isShattering = false;
                                        for (int j = 0; j < targetObjs.Count; j++)
                                        {
                                            ObjectBase obj = targetObjs[j];
                                            if (obj is IShatteringObject)
                                            {
                                                isShattering = true;
                                                break;
                                            }
                                        }
                                        // The freeze starts only once per swing. Further
                                        // shattering hits while frozen do not restart the timer.
                                        if (isShattering && !_isSpasticity)
                                        {
                                            _isSpasticity = true;
                                            _knightRoot._SpasticityTime = Constants.KnightDefaultAttack.ObjectSpasticityTime;
                                            _knightRoot._AnimationController.SetCureentClipSpeed(0f);
                                            // Unlike Update, this assumes the attack effect
                                            // exists.
                                            _knight._AttackEffect.SetAnimationSpeed(0f);
                                        }
                                    }
                                }

                                // Buffs are distributed after the freeze check, using the same key
                                // groups. For keys 5 and 6 the origin here is half the reach
                                // behind: a reach of 4 gives 2 units, while the search above used
                                // 1.6.
                                switch (aniEvt._KeyIndex)
                                {
                                    case 1:
                                    case 2:
                                    case 4:
                                        for (int i = 0; i < attackBuffs.Count; i++)
                                        {
                                            SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuff(attackBuffs[i], _knightRoot.transform.position - _knightRoot.transform.forward * 1f * 0.01f, _knightRoot.transform.forward);
                                        }
                                        break;
                                    case 5:
                                    case 6:
                                        for (int i = 0; i < attackBuffs.Count; i++)
                                        {
                                            SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuff(attackBuffs[i], _knightRoot.transform.position - _knightRoot.transform.forward * attackBuffs[i]._BuffReach * 0.5f, _knightRoot.transform.forward);
                                        }
                                        break;
                                    default:
                                        // The plural call takes the whole list without an explicit
                                        // origin or direction.
                                        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(attackBuffs);
                                        break;
                                }
                                isWork = true;
                            }
                            break;
                    }
                }
                break;
        }
        if (!isWork)
        {
            return base.OnMessage(senderObj, evt);
        }
        return isWork;
    }

    /// <summary>
    /// Movement is stopped and the shared effect returns to its idle clip before base.Leave runs.
    /// </summary>
    public override void Leave()
    {
        _knightRoot._MoveController.Stop();
        if (_knight._AttackEffect.animation != null)
        {
            _knight._AttackEffect.animation.Play("knight_idle_effect");
        }
        base.Leave();
    }
}

/// <summary>
/// Changes only the play time used by the base knockback state, replacing it with a knight-specific
/// value.
/// </summary>
public class P2PPuppetKnightKnockBackState : P2PPuppetPlayerKnockBackState
{
    public P2PPuppetKnightKnockBackState(P2PPuppetStateHandler handler) : base(handler)
    {
        _totalPlayTime = 0.977022f;
    }
}

/// <summary>
/// Puppet version of the knight's charging knockback attack. Update posts a synthetic Attack event
/// on a fixed tick until a target is found, the ground ahead stops being walkable, or the clip
/// passes _stopRatio. A hit then jumps the clip forward and sends a second set of buffs.
/// </summary>
public class P2PPuppetKnightKnockBackAttackState : P2PPuppetPlayerKnockBackAttackState
{
    /// <summary>
    /// Fraction of the clip length at which the charge ends. For a clip of 1.0 s the cutoff is 0.72
    /// s.
    /// </summary>
    protected float _stopRatio = 0.72f;
    /// <summary>
    /// Size of the NavMesh probe. The probe point lies _checkLength units ahead, and it is searched
    /// within _checkRadius.
    /// </summary>
    protected float _checkLength = 0.002f;
    protected float _checkRadius = 0.001f;

    /// <summary>
    /// Seconds between synthetic Attack events. At 60 frames per second that is about every sixth
    /// frame.
    /// </summary>
    protected float _attackTick = 0.1f;

    protected SimpleEffect _attackEffect = null;

    /// <summary>
    /// Once true, Update stops probing and ticking until Enter clears it again.
    /// </summary>
    protected bool _isSetEnd = false;

    protected float _curTick = 0f;

    /// <summary>
    /// Loaded once, on the first SetEndTime, and then kept for later entries of the state.
    /// </summary>
    protected List<BuffEvent> _subKnockBackEvents = null;
    public P2PPuppetKnightKnockBackAttackState(P2PPuppetStateHandler handler) : base(handler)
    {
    }

    /// <summary>
    /// Ends the charge. Animation-driven movement stops, and the clip jumps forward to the stop
    /// point if it is earlier. The clip is never moved back: with a length of 1.2 s and a time of
    /// 0.5 s, the time becomes 0.864 s.
    /// </summary>
    protected void SetEndTime()
    {
        _isSetEnd = true;
        if (_handler._Owner._AnimationMoving != null)
        {
            _handler._Owner._AnimationMoving.AnimationMovingEnd();
        }

        if (_handler._Owner._AnimationController._CurClip.time < _handler._Owner._AnimationController._CurClip.length * _stopRatio)
        {
            _handler._Owner._AnimationController._CurClip.time = _handler._Owner._AnimationController._CurClip.length * _stopRatio;
        }

        if (_subKnockBackEvents == null)
        {
            _subKnockBackEvents = GameUtil.GetBuffs(321992002, _handler._Owner);
        }
    }

    /// <summary>
    /// Re-arms the charge. The tick starts full, so the first synthetic Attack comes one
    /// _attackTick after entry.
    /// </summary>
    public override void Enter()
    {
        base.Enter();
        _isSetEnd = false;
        _curTick = _attackTick;
    }

    /// <summary>
    /// The checks run in a fixed order. Passing the stop point only sets the flag. A failed probe
    /// ends the charge through SetEndTime. Otherwise the tick counts down.
    /// </summary>
    public override void Update()
    {
        base.Update();
        if (!_isSetEnd)
        {
            if (_handler._Owner._AnimationController._CurClip.time >= _handler._Owner._AnimationController._CurClip.length * _stopRatio)
            {
                _isSetEnd = true; // 어차피 IdleState에서 루프 걸릴 테니 여기서는 멈추기만 함.
                return;
            }
            NavMeshHit hit;
            // SamplePosition failing means no walkable NavMesh point was found in front, so the
            // charge stops at the edge.
            if (!NavMesh.SamplePosition(_handler._Owner.transform.position + _handler._Owner.transform.forward * _checkLength, out hit, _checkRadius, _handler._Owner._NavAgentController.walkableMask))
            {
                SetEndTime();
                return;
            }
            if (_curTick > 0f)
            {
                _curTick -= Time.deltaTime;
                if (_curTick <= 0f)
                {
                    _curTick = _attackTick;
                    // Posted to the owner's OnMessage with the current clip name, as if the clip
                    // itself had raised an Attack event.
                    _handler._Owner.OnMessage(_handler._Owner, new AnimationEvent(_handler._Owner._AnimationController._CurrentClipName, AnimationEventType.Attack));
                }
            }
        }
    }

    /// <summary>
    /// An Attack event searches for targets with a clone of the owner's knockback-attack buffs. Any
    /// target ends the charge and triggers a hit effect and the secondary buffs. The SpawnEffect
    /// key "knockbackattack" creates the attack effect. Any other event, including null, goes to
    /// the base state.
    /// </summary>
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isWork = false;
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
                                    List<BuffEvent> buffEvents = GameUtil.CloneBuffList(_handler._Owner._KnockBackAttackBuffs);
                                    _handler._Owner.SetSendBuffEvents(buffEvents);
                                    // This version searches for targets but does not distribute
                                    // the knockback-attack buffs to them itself.
                                    List<ObjectBase> targetObjs = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(buffEvents);

                                    if (targetObjs.Count > 0)
                                    {
                                        // Must run before the clone below, because it is what
                                        // fills _subKnockBackEvents on first use. It also sets
                                        // _isSetEnd, which stops further ticks.
                                        SetEndTime();
                                        SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_handler._Owner.GetEffectPathKey("knockback_hit"), "AssetBundleCacheAutoDelete", _handler._Owner.transform);
                                        // Reparented under the EffectManager object so the hit
                                        // effect does not follow the knight. It is then deleted
                                        // after 1.5 seconds.
                                        effect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
                                        SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode(), 1.5f);
                                        
                                        List<BuffEvent> clonedBuffEvents = GameUtil.CloneBuffList(_subKnockBackEvents);
                                        _handler._Owner.SetSendBuffEvents(clonedBuffEvents);
                                        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(clonedBuffEvents);
                                    }
                                    
                                    isWork = true;
                                }
                                break;
                            case AnimationEventType.SpawnEffect:
                                switch (aniEvt._KeyName.ToLower())
                                {
                                    case "knockbackattack":
                                        _attackEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_handler._Owner.GetEffectPathKey(aniEvt._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _handler._Owner.transform);
                                        isWork = true;
                                        break;
                                }
                                break;
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        if (isWork)
        {
            return true;
        }
        return base.OnMessage(senderObj, evt);
    }

    /// <summary>
    /// Deletes the effect created by the "knockbackattack" event after the base state has left.
    /// </summary>
    public override void Leave()
    {
        base.Leave();
        if (_attackEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_attackEffect.GetHashCode());
            _attackEffect = null;
        }
    }
}


/// <summary>
/// The knight uses the player global state unchanged.
/// </summary>
public class AutoBattleKnightGlobalState : AutoBattlePlayerGlobalState
{
    public AutoBattleKnightGlobalState(Player owner) : base(owner)
    {
    }
}

/// <summary>
/// Auto-battle combo swing. It shares the offset, freeze and distribution logic of the puppet
/// attack, and also manages the combo count and the input window. When its timer runs out it
/// chooses the next state itself.
/// </summary>
public class AutoBattleKnightAttackState : AutoBattlePlayerStateBase
{
    protected float _attackAniTime;
    /// <summary>
    /// True when this swing is the last in the combo, meaning _CurAttackCount equals
    /// _MaxAttackCount.
    /// </summary>
    protected bool _isLastCombo = false;
    protected bool _isSpasticity = false; // 경직 타격을 해서 대기 중 여부
    /// <summary>
    /// Makes sure AddAttackCount runs only once per swing, even if the clip raises several Attack
    /// events.
    /// </summary>
    protected bool _isAddCount = false;

    protected KnightBase _knight = null;

    /// <summary>
    /// In the MyVillage scene no attack effect is created, and in other scenes one is only created
    /// when missing. Enter, Leave and the Attack handler dereference _AttackEffect, so an effect is
    /// expected to exist before this state runs.
    /// </summary>
    public AutoBattleKnightAttackState(Player owner) : base(owner)
    {
        if (_knight == null)
        {
            _knight = owner as KnightBase;
        }
        switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
        {
            case SceneType.MyVillage:
                break;
            default:
                if (_knight._AttackEffect == null)
                {
                    _knight.SetAttackEffect(SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("default"), "AssetBundleCacheAutoDelete", _owner.transform));
                    // Creation may fail, in which case the constructor returns before touching the
                    // effect's animation.
                    if (_knight._AttackEffect == null)
                    {
                        return;
                    }
                    if (_knight._AttackEffect.animation != null)
                    {
                        _knight._AttackEffect.animation.Play("knight_idle_effect");
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Also clears _isLastCombo, which is why Enter decides it again after calling this.
    /// </summary>
    protected void ReSetValue()
    {
        _attackAniTime = 0f;
        _isSpasticity = false;
        _isAddCount = false;
        _isLastCombo = false;
    }

    /// <summary>
    /// Starts a new combo at count 1 when _AllowComboTime has run out, otherwise continues the
    /// current count. With a maximum of 4, counts 1 to 3 end in AttackDelay and count 4 ends in
    /// AttackAfterIdle.
    /// </summary>
    public override void Enter()
    {
        base.Enter();
        _knight.ResetAttackEffect();
        if (_owner._AllowComboTime <= 0f)
        {
            _owner._CurAttackCount = 1;
            _isLastCombo = false;
        }
        ReSetValue();
        if (_owner._CurAttackCount == _owner._MaxAttackCount)
        {
            _isLastCombo = true;
        }
        // Play
        _attackAniTime = _owner._AnimationController.Play("attack_" + _owner._CurAttackCount.ToString("000"), _owner._AtkSpeed, WrapMode.Once, false);
        _knight._AttackEffect._RootObject.SetActive(true);
        string effectClipName = "knight_atk" + _owner._CurAttackCount.ToString("00") + "_effect";
        if (_knight._AttackEffect.animation != null)
        {
            _knight._AttackEffect.animation[effectClipName].speed = _owner._AtkSpeed;
            _knight._AttackEffect.animation[effectClipName].wrapMode = WrapMode.Once;
            _knight._AttackEffect.animation.clip = _knight._AttackEffect.animation.GetClip("knight_atk" + _owner._CurAttackCount.ToString("00") + "_effect");
            _knight._AttackEffect.animation.Play();
        }
        if (_owner.IsHero() || _owner.IsAIHero())
        {
            // For a hero or AI hero, the clip length sets the input window and the next combo
            // time. With a 0.8 s clip, a before-time of 0.2 and an after-time of 0.3, the window
            // arguments are 0.6 and 1.1 and the next combo time is 1.1.
            SingletonGameObjectBase<InputController>.Instance.StartInputAllowCheck(_attackAniTime - _owner._beforeComboAllowTime, _attackAniTime + _owner._afterComboAllowTime);
            _owner.SetNextComboTime(_attackAniTime + _owner._afterComboAllowTime);
        }
        if (_owner._TargetObject != null) // Idle 상태에서 입력을 받으면 타겟이 없이 패턴이 들어가는 경우가 있었습니다.
        {
            // Uses the knight's own height, so the knight only turns around the vertical axis
            // toward the target.
            _owner.transform.LookAt(new Vector3(_owner._TargetObject.transform.position.x, _owner.transform.position.y, _owner._TargetObject.transform.position.z));
        }
    }

    /// <summary>
    /// While frozen, nothing counts down and no transition happens. Once the timer reaches zero,
    /// the state changes on the same frame.
    /// </summary>
    public override void Update()
    {
        base.Update();
        if (_isSpasticity)
        {
            if (_owner._SpasticityTime <= 0f)
            {
                _isSpasticity = false;
                _owner._AnimationController.SetCureentClipSpeed(_owner._AtkSpeed);
                if (_knight._AttackEffect != null)
                {
                    _knight._AttackEffect.SetAnimationSpeed(_owner._AtkSpeed);
                }
            }
        }

        if (_owner._SpasticityTime <= 0f)
        {
            if (_attackAniTime > 0f)
            {                
                if (_owner._AnimationController.GetAnimaionSpeed() > 0f)
                {
                    _attackAniTime -= Time.deltaTime;
                }                
            }
            else
            {
                if (_isLastCombo)
                {
                    // AtkAfterIdle에서 공격 조건이 있는 경우 넘어감.
                    _owner.ChangeState(Constants.ObjectState.AutoPlayerAttackAfterIdle);
                }
                else // 마지막 콤보가 아니면..
                {
                    _owner.ChangeState(Constants.ObjectState.AutoPlayerAttackDelay);
                }
            }
        }
    }

    /// <summary>
    /// Calls SetAllowComboTime(0.5f). The next Enter keeps the current count only while
    /// _AllowComboTime is above zero.
    /// </summary>
    public override void Leave()
    {
        _owner.SetAllowComboTime(0.5f);
        _attackAniTime = 0f;
        _owner._NavAgentController.Stop(false);
        if (_knight._AttackEffect.animation != null)
        {
            _knight._AttackEffect.animation.Play("knight_idle_effect");
        }
        base.Leave();
    }

    /// <summary>
    /// Unlike the other handlers, this one dereferences evt without a null check, and unhandled
    /// events return false instead of going to a base state.
    /// </summary>
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isWork = false;
        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent aniEvt = evt as AnimationEvent;
                    switch (aniEvt._AniEventType)
                    {
                        case AnimationEventType.Attack:
                            {
                                #region test
                                if (!_isAddCount)
                                {
                                    _isAddCount = true;
                                    // 첫 번째 Attack에 공격 애니가 체크 될 예정이다 보니 이 때 공격애니 체크를 하게 함.
                                    _owner.AddAttackCount();
                                }
                                // The same offsets as the puppet attack apply, but here keys 5 and
                                // 6 use 40% of the reach for both the search and the distribution.
                                List<BuffEvent> attackBuffs = _owner.GetAttackDamage(aniEvt._KeyIndex);
                                for (int i = 0; i < attackBuffs.Count; i++)
                                {
                                    BuffEvent buffEvt = attackBuffs[i];
                                    if (Buff.IsDamageBuff(buffEvt._BuffCode))
                                    {
                                        List<ObjectBase> targetObjs = null;
                                        switch (aniEvt._KeyIndex)
                                        {
                                            case 1:
                                            case 2:
                                            case 4:
                                                targetObjs = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(buffEvt, _owner.transform.position - _owner.transform.forward * 1f * 0.01f, _owner.transform.forward);
                                                break;
                                            case 5:
                                            case 6:
                                                targetObjs = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(buffEvt, _owner.transform.position - _owner.transform.forward * buffEvt._BuffReach * 0.4f, _owner.transform.forward);
                                                break;
                                            default:
                                                targetObjs = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(buffEvt);
                                                break;
                                        }
                                        bool isShattering = false;
                                        for (int j = 0; j < targetObjs.Count; j++)
                                        {
                                            ObjectBase obj = targetObjs[j];
                                            if (obj is IShatteringObject)
                                            {
                                                isShattering = true;
                                                break;
                                            }
                                        }
                                        // The freeze sets _SpasticityTime on the owner, and Update
                                        // waits for it to reach zero before restoring both clip
                                        // speeds.
                                        if (isShattering && !_isSpasticity)
                                        {
                                            _isSpasticity = true;
                                            _owner._SpasticityTime = Constants.KnightDefaultAttack.ObjectSpasticityTime;
                                            _owner._AnimationController.SetCureentClipSpeed(0f);
                                            _knight._AttackEffect.SetAnimationSpeed(0f);
                                        }
                                    }
                                }

                                switch (aniEvt._KeyIndex)
                                {
                                    case 1:
                                    case 2:
                                    case 4:
                                        for (int i = 0; i < attackBuffs.Count; i++)
                                        {
                                            SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuff(attackBuffs[i], _owner.transform.position - _owner.transform.forward * 1f * 0.01f, _owner.transform.forward);
                                        }
                                        break;
                                    case 5:
                                    case 6:
                                        for (int i = 0; i < attackBuffs.Count; i++)
                                        {
                                            SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuff(attackBuffs[i], _owner.transform.position - _owner.transform.forward * attackBuffs[i]._BuffReach * 0.4f, _owner.transform.forward);
                                        }
                                        break;
                                    default:
                                        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(attackBuffs);
                                        break;
                                }
                                #endregion
                                isWork = true;
                            }
                            break;
                    }
                }
                break;
        }
        // Only the Attack event is handled here; everything else returns false.
        return isWork;
    }
}

/// <summary>
/// The knight reuses these player auto-battle states unchanged: after-attack idle, attack delay,
/// damaged, idle, move-to-attack, move-to-target, die and skill action.
/// </summary>
public class AutoBattleKnightAttackAfterIdleState : AutoBattlePlayerAttackAfterIdleState
{
    public AutoBattleKnightAttackAfterIdleState(Player owner) : base(owner)
    {
    }
}

public class AutoBattleKnightAttackDelayState : AutoBattlePlayerAttackDelayState
{
    public AutoBattleKnightAttackDelayState(Player owner) : base(owner)
    {
    }
}

public class AutoBattleKnightDamagedState : AutoBattlePlayerDamagedState
{
    public AutoBattleKnightDamagedState(Player owner) : base(owner)
    {
    }
}

public class AutoBattleKnightIdleState : AutoBattlePlayerIdleState
{
    public AutoBattleKnightIdleState(Player owner) : base(owner)
    {
    }
}

public class AutoBattleKnightMoveToAttackState : AutoBattlePlayerMoveToAttackState
{
    public AutoBattleKnightMoveToAttackState(Player owner) : base(owner)
    {
    }
}

public class AutoBattleKnightMoveToTargetState : AutoBattlePlayerMoveToTargetState
{
    public AutoBattleKnightMoveToTargetState(Player owner) : base(owner)
    {
    }
}

/// <summary>
/// Sets knight-specific values for two fields that the base knockback state reads.
/// </summary>
public class AutoBattleKnightKnockBackState : AutoBattlePlayerKnockBackState
{
    public AutoBattleKnightKnockBackState(Player owner) : base(owner)
    {
        _checkPointRatio = 0.568f;
        _totalPlayTime = 0.977022f;
    }
}

/// <summary>
/// Auto-battle version of the charging knockback attack. It follows the same tick, probe and
/// stop-ratio rules as the puppet version. In addition it plays a hit sound and distributes the
/// knockback-attack buffs to the targets found on each Attack event.
/// </summary>
public class AutoBattleKnightKnockBackAttackState : AutoBattlePlayerKnockBackAttackState
{
    protected float _stopRatio = 0.72f;
    protected float _checkLength = 0.002f;
    protected float _checkRadius = 0.001f;

    protected float _attackTick = 0.1f;

    protected SimpleEffect _attackEffect = null;

    protected bool _isSetEnd = false;

    protected float _curTick = 0f;

    protected List<BuffEvent> _subKnockBackEvents = null;

    public AutoBattleKnightKnockBackAttackState(Player owner) : base(owner)
    {
        _stopRatio = 0.72f;
    }

    /// <summary>
    /// Stops animation movement, jumps the clip forward to _stopRatio if it is earlier, and loads
    /// the secondary buffs once. Those buffs are cloned on every hit.
    /// </summary>
    protected void SetEndTime()
    {
        _isSetEnd = true;
        if (_owner._AnimationMoving != null)
        {
            _owner._AnimationMoving.AnimationMovingEnd();
        }

        if (_owner._AnimationController._CurClip.time < _owner._AnimationController._CurClip.length * _stopRatio)
        {
            _owner._AnimationController._CurClip.time = _owner._AnimationController._CurClip.length * _stopRatio;
        }

        if (_subKnockBackEvents == null)
        {
            _subKnockBackEvents = GameUtil.GetBuffs(321992002, _owner);
        }
    }

    public override void Enter()
    {
        base.Enter();
        _isSetEnd = false;
        _curTick = _attackTick;
    }

    /// <summary>
    /// After _isSetEnd is set, the base Update still runs, but no more probing or synthetic Attack
    /// events take place.
    /// </summary>
    public override void Update()
    {
        base.Update();
        if (!_isSetEnd)
        {
            if (_owner._AnimationController._CurClip.time >= _owner._AnimationController._CurClip.length * _stopRatio)
            {
                _isSetEnd = true; // 어차피 IdleState에서 루프 걸릴 테니 여기서는 멈추기만 함.
                return;
            }
            NavMeshHit hit;
            if (!NavMesh.SamplePosition(_owner.transform.position + _owner.transform.forward * _checkLength, out hit, _checkRadius, _owner._NavAgentController.walkableMask))
            {
                SetEndTime();
                return;
            }
            if (_curTick > 0f)
            {
                _curTick -= Time.deltaTime;
                if (_curTick <= 0f)
                {
                    _curTick = _attackTick;
                    // The synthetic event reaches this state's OnMessage through the owner, in the
                    // same way as a clip-raised Attack event.
                    _owner.OnMessage(_owner, new AnimationEvent(_owner._AnimationController._CurrentClipName, AnimationEventType.Attack));
                }
            }
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isWork = false;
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
                                    List<BuffEvent> buffEvents = GameUtil.CloneBuffList(_owner._KnockBackAttackBuffs);
                                    _owner.SetSendBuffEvents(buffEvents);
                                    List<ObjectBase> targetObjs = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(buffEvents);
                                    
                                    if (targetObjs.Count > 0)
                                    {
                                        // Runs before the clone below so that _subKnockBackEvents
                                        // is filled on the first hit.
                                        SetEndTime();
                                        SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("knockback_hit"), "AssetBundleCacheAutoDelete", _owner.transform);
                                        effect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
                                        SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode(), 1.5f);
                                        // Plays the hit sound through the sound manager at full
                                        // volume, without looping.
                                        SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(453936, 1f, false, OBTARIX.Audio.MagnifyType.None);

                                        List<BuffEvent> clonedBuffEvents = GameUtil.CloneBuffList(_subKnockBackEvents);
                                        _owner.SetSendBuffEvents(clonedBuffEvents);
                                        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(clonedBuffEvents);
                                    }
                                    
                                    // Runs on every handled Attack event, including ones whose
                                    // search found no targets, after any secondary buffs have been
                                    // sent.
                                    SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvents(targetObjs, buffEvents);
                                    isWork = true;
                                }
                                break;
                            case AnimationEventType.SpawnEffect:
                                switch (aniEvt._KeyName.ToLower())
                                {
                                    case "knockbackattack":
                                        _attackEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(aniEvt._KeyName.ToLower()), "AssetBundleCacheAutoDelete", _owner.transform);
                                        isWork = true;
                                        break;
                                }
                                break;
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        if (isWork)
        {
            return true;
        }
        return base.OnMessage(senderObj, evt);
    }

    /// <summary>
    /// The base state leaves first, then the stored "knockbackattack" effect is deleted and
    /// cleared.
    /// </summary>
    public override void Leave()
    {
        base.Leave();
        if (_attackEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_attackEffect.GetHashCode());
            _attackEffect = null;
        }
    }
}

public class AutoBattleKnightDieState : AutoBattlePlayerDieState
{
    public AutoBattleKnightDieState(Player owner) : base(owner)
    {
    }
}

public class AutoBattleKnightSkillActionState : AutoBattlePlayerSkillActionState
{
    public AutoBattleKnightSkillActionState(Player owner) : base(owner)
    {
    }
}
