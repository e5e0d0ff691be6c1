/*
 * Runs the archer's rush-and-kick skill as a small state machine held in _state. During Rush the
 * base clip plays, and while _attack is on (between StartAni and EndAni events) Update fires a
 * synthetic Attack event every _totalAttackTick seconds. When the rush clip ends the "_b" kick
 * clip and kick effect play, and when that ends the owner goes idle. Attack events with a key
 * index other than 1 sweep hit boxes back along the path moved since the previous frame, so fast
 * movement does not skip targets; index 1 applies the kick's buffs. Enter also grants
 * invincibility, super armor and a changed avoidance priority, and Leave clears the attack timer
 * and the rush effect.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using MsgPack;
using MsgPack.Serialization;

using OBTARIX;
using HS.Input;
using HS.Input.Controller;

using static ProudNetClient;

public class ArrowRush : ArcherSkillBase
{
    /// <summary>
    /// Phases run Rush, then Kick, then End; a fresh instance starts in End until Enter begins the
    /// rush.
    /// </summary>
    public enum State
	{
        Rush,
        Kick,
        End,
	}
    /// <summary>
    /// True between the StartAni and EndAni animation events; only then does Update send repeated
    /// Attack events during the rush.
    /// </summary>
    protected bool _attack = false;
    /// <summary>
    /// Countdown to the next synthetic attack; Update checks it once per frame, so with 0.05 s
    /// there are at most about 20 attacks a second and never more than one per frame.
    /// </summary>
    protected float _curAttackTick = 0.0f;
    protected float _totalAttackTick = 0.05f;
    /// <summary>
    /// Set to 2 when the kick starts and back to 1 in Leave.
    /// </summary>
    protected int _atkCount = 1;    

    protected SimpleEffect _skillEffect = null;
    protected SimpleEffect _kickEffect = null;
    
    protected bool _isStateEnd = true;
    private State _state = State.End;

    /// <summary>
    /// Archer position at the end of the previous Update; the rush Attack handler measures this
    /// frame's movement from it.
    /// </summary>
    protected Vector3 _prevPosition;
    /// <summary>
    /// Targets hit by the most recent kick attack, replaced on each such event.
    /// </summary>
    private List<ObjectBase> _hitTargetList = null;

    /// <summary>
    /// The kick clip is this name with "_b" appended; _SkillCodeCount is passed to
    /// CheckUserSKillCritical in Enter.
    /// </summary>
    public ArrowRush()
    {
        _AnimationFileName = "skill05_001";

        _SkillCodeCount = 2;
    }
    
    /// <summary>
    /// Effect levels 1 to 4 each register their own pair of asset codes; any other level registers
    /// only the common code added after the switch.
    /// </summary>
    public override void PrepareAssets()
    {
        switch (_effectLevel)
        {
            case 1:
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565216);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565217);
                break;
            case 2:
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565309);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565310);
                break;
            case 3:
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565409);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565410);
                break;
            case 4:
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565430);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565431);
                break;
        }

        SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(453822);
    }

    /// <summary>
    /// Creates and immediately deletes the kick and rush effects for the current level, whose keys
    /// end in "_lv" plus _effectLevel.
    /// </summary>
    public override void PreLoadEffects()
    {
        SimpleEffect effect = null;

        effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ArcherRoot.GetEffectPathKey("kick_lv" + _effectLevel));
        if (effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode(), 0.0f);
        }

        effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ArcherRoot.GetEffectPathKey("skill_005_e_lv" + _effectLevel));
        if (effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode(), 0.0f);
        }
    }

    public override void Enter()
    {
        // The critical check runs before base.Enter.
        GameUtil.CheckUserSKillCritical(_ownerRoot, _MyCode, _SkillCodeCount);

        // Invincibility is scaled down only by attack speeds above 1, for example 0.6 s at speed
        // 1.5 gives 0.4 s, and here it is applied directly in every scene type.
        float invincibleTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode, "unbeatable");

        if (invincibleTime > 0.0f)
        {
            float tickSpeed = _ArcherRoot._AtkSpeed;
            if (tickSpeed > 1.0f)
            {
                invincibleTime /= tickSpeed;
            }

            _ArcherRoot.SetInvincible(invincibleTime);
        }

        base.Enter();        

		// The -1 check saves the agent's original avoidance priority only once, so a repeated
		// entry cannot overwrite the saved value with 35.
		if (_orgAvoidancePriority == -1)
		{
			_ArcherRoot.SetSuperArmor(true);
			_DefaultAvoidancePriority = 35;
			_orgAvoidancePriority = _ArcherRoot._NavAgentController._Agent.avoidancePriority;
			_ArcherRoot._NavAgentController._Agent.avoidancePriority = _DefaultAvoidancePriority;	
		}		

        // Seeding the position means the first sweep measures movement from the point where the
        // skill began.
        _prevPosition = _ArcherRoot.transform.position;

        StartRushState();
    }

    public override void Leave()
    {
        base.Leave();

        _attack = false;
        _curAttackTick = 0.0f;

        _atkCount = 1;

        if (_skillEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_skillEffect.GetHashCode(), 0.0f);
            _skillEffect = null;
        }
    }

    private void StartRushState()
    {
        _state = State.Rush;
    }

    /// <summary>
    /// Clearing _attack stops the rush attack ticks; the kick clip plays at attack speed and its
    /// effect destroys itself after its own clip length.
    /// </summary>
    private void StartKickState()
    {
        _state = State.Kick;

        _attack = false;

        _atkCount = 2;

        _ownerRoot._AnimationController.Play(this._AnimationFileName + "_b",  _ownerRoot._AtkSpeed, WrapMode.Once, false);

        _kickEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ArcherRoot.GetEffectPathKey("kick_lv" + _effectLevel), Constants.AssetCacheType.AssetBundleCacheNoDelete.ToString(),
            _ArcherRoot.transform);

        _kickEffect.SelfDestroy(_kickEffect.GetClipLength());
    }

    /// <summary>
    /// The rush phase lasts exactly as long as the base clip keeps playing.
    /// </summary>
    private void UpdateRushState()
    {
        if (!_ownerRoot._AnimationController._IsPlaying)
        {
            StartKickState();
        }
    }

    /// <summary>
    /// After the kick, auto-playing heroes, AI heroes and AI puppets go to AutoPlayerIdle; every
    /// other owner goes to ActorIdle.
    /// </summary>
    private void UpdateKickState()
    {
        if (!_ownerRoot._AnimationController._IsPlaying)
        {
            _state = State.End;

            if (((_ownerRoot.IsHero() && SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto)) || _ownerRoot.IsAIHero() || _ownerRoot.IsAIPuppet())
            {
                _ownerRoot.ChangeState(Constants.ObjectState.AutoPlayerIdle);
            }
            else
            {
                _ownerRoot.ChangeState(Constants.ObjectState.ActorIdle);
            }
        }
    }

    /// <summary>
    /// In the rush branch UpdateRushState runs first; if it starts the kick, _attack is already
    /// false, so no attack tick fires on that frame.
    /// </summary>
    public override void Update()
    {
        if (_state == State.Rush)
        {
            UpdateRushState();

            if (_attack)
            {
                if (_curAttackTick > 0.0f)
                {
                    _curAttackTick -= Time.deltaTime;
                }

                // Once the countdown reaches zero, an Attack event with key index 0 goes through
                // the archer's OnMessage and the timer restarts at _totalAttackTick.
                if (_curAttackTick <= 0.0f)
                {
                    _ArcherRoot.OnMessage(_ArcherRoot, new AnimationEvent("", AnimationEventType.Attack, 0));

                    _curAttackTick = _totalAttackTick;
                }
            }
        }
        else if (_state == State.Kick)
        {
            UpdateKickState();
        }        

        UpdateStiff();

        // Updated after any attack fired this frame, so the next sweep covers only the movement
        // between two consecutive Updates.
        _prevPosition = _ArcherRoot.transform.position;
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool enableEvent = false;
        if (evt != null)
        {
            switch (evt._commonEventType)
            {
                case CommonEventType.AnimationEvent:
                    {
                        AnimationEvent tAniEvent = (AnimationEvent)evt;

                        switch (tAniEvent._AniEventType)
                        {
                            case AnimationEventType.SpawnEffect:
                                {
                                    switch (tAniEvent._KeyName.ToLower())
                                    {
                                        case "skill_005_e":
                                            {
                                                // The rush effect for the current level follows the
                                                // archer and is owned by it; Leave deletes it.
                                                _skillEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ArcherRoot.GetEffectPathKey("skill_005_e_lv" + _effectLevel), Constants.AssetCacheType.AssetBundleCacheNoDelete.ToString(), _ArcherRoot.transform);
                                                _skillEffect.SetOwner(_ArcherRoot);

                                                enableEvent = true;
                                            }
                                            break;
                                    }
                                }
                                break;
                            case AnimationEventType.Attack:
                                {
                                    // Key index 1 is the kick's hit and uses the skill code plus
                                    // 100; every other index is a rush hit swept along the path.
                                    if (tAniEvent._KeyIndex != 1)
                                    {
                                        // Buffs are cloned so the per-hit edits never change
                                        // _BuffEvents; the one buff code shown takes its value and
                                        // duration from _oustInfo when the duration there is
                                        // positive.
                                        List<BuffEvent> tempBuffEvents = GameUtil.CloneBuffList(_BuffEvents);
										for (int i = 0; i < tempBuffEvents.Count; ++i)
										{
											if (tempBuffEvents[i]._BuffCode == 330130014 && _oustInfo != null && _oustInfo[1] > 0.0f)
											{
												tempBuffEvents[i]._BuffValue = _oustInfo[0];
												tempBuffEvents[i]._BuffTotalTime = _oustInfo[1];
											}
										}

										SetDamageValue(tempBuffEvents, 1.0f);

                                        // The first search starts 0.02 ahead of the archer along
                                        // its facing.
                                        Vector3 hitDetectOrigin = _ArcherRoot.transform.position + (_ArcherRoot.transform.forward * 0.02f);

                                        List<ObjectBase> attackedObject = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(tempBuffEvents, hitDetectOrigin,
                                            _owner.transform.forward);

                                        // The step length is the largest _BuffScope among the
                                        // buffs, or 0 when there are none.
                                        float boxLength = 0.0f;
                                        for (int i = 0, cnt = tempBuffEvents.Count; i < cnt; ++i)
                                        {
                                            if (tempBuffEvents[i]._BuffScope > boxLength)
                                            {
                                                boxLength = tempBuffEvents[i]._BuffScope;
                                            }
                                        }

                                        float moveDist = Vector3.Distance(_ArcherRoot.transform.position, _prevPosition);

                                        // When the archer moved farther than one box this frame,
                                        // extra searches step backward along its facing and merge
                                        // new targets; for example, a box of 0.03 and a move of
                                        // 0.08 search at offsets 0.03, 0.06 and 0.09.
                                        if (moveDist > boxLength)
                                        {
                                            float progressLength = 0.0f;
                                            while (true)
                                            {
                                                progressLength += boxLength;

                                                List<ObjectBase> targets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(tempBuffEvents, hitDetectOrigin - (_ArcherRoot.transform.forward * progressLength),
                                                    _owner.transform.forward);

                                                for (int i = 0; i < targets.Count; ++i)
                                                {
                                                    if (attackedObject.Contains(targets[i]) == false)
                                                        attackedObject.Add(targets[i]);
                                                }

                                                if (progressLength > moveDist)
                                                    break;
                                            }
                                        }

                                        // Buffs are distributed once over the merged list, so a
                                        // target found by several searches is hit only once.
                                        SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvents(attackedObject, tempBuffEvents);

                                        if (attackedObject.Count > 0)
                                        {
                                            PlayHittingSense(true, false);
                                        }
                                    }
                                    else
                                    {
                                        // Kick buffs come from the skill code plus 100 and are
                                        // searched from the archer's own position.
                                        List<BuffEvent> tempBuffEvents = GameUtil.GetBuffs(_MyCode + 100, _ArcherRoot);

                                        SetDamageValue(tempBuffEvents, 1.0f);

                                        Vector3 hitDetectionOrigin = _ArcherRoot.transform.position;

                                        if (_hitTargetList == null)
                                        {
                                            _hitTargetList = new List<ObjectBase>();
                                        }

                                        // The list allocated above is replaced by the targets
                                        // AutoDistributionBuffs reports.
                                        _hitTargetList = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(tempBuffEvents, hitDetectionOrigin, _owner.transform.forward);

                                        if (_hitTargetList.Count > 0)
                                        {
                                            PlayHittingSense(true, false);
                                        }
                                    }

                                    // Every Attack event is consumed here, whichever branch ran.
                                    enableEvent = true;
                                }
                                break;
                            case AnimationEventType.StartAni:
                                {
                                    _attack = true;

									enableEvent = true;
								}
                                break;
                            case AnimationEventType.EndAni:
                                {
                                    _attack = false;

									enableEvent = true;
								}
								break;

                            // MovingEnd is consumed without any action, which keeps it from
                            // reaching the base handler.
                            case AnimationEventType.MovingEnd:
                                {
									enableEvent = true;
								}
                                break;
                        }
                    }
                    break;
            }
        }

        // Events not consumed above fall back to the base class.
        if (enableEvent == false)
        {
            return base.OnMessage(senderObj, evt);
        }

        return enableEvent;
    }
}
