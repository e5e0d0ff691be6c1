/*
 * Runs the single-player play loop of the big magma puddle. Two independent countdown timers send
 * Attack events to the owner, one for the damage buffs and one for the other buffs. OnMessage
 * applies the matching list to whatever AutoDistributionBuffs reaches. SetSkillInfo splits the
 * owner's buffs into those two lists on the first Enter. When the hero is hit in a Field scene,
 * the field mission manager is told a trap landed.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagmaPuddleBigPlayState : State<object>
{
    protected MagmaPuddleBig_Region006 _owner;
    protected SimpleParticle _particle = null;

    /// <summary>
    /// Countdown timers in seconds; both start at 0, so the first Update fires both events on the
    /// same frame.
    /// </summary>
    protected float _curdebuffTime = 0f;
    private float _curDamageTime = 0f;

    /// <summary>
    /// The debuff interval stays 0.1 s. SetSkillInfo replaces the damage interval with a damage
    /// buff's tick time, so 0.5 s is kept only when no damage buff exists.
    /// </summary>
    protected float _debuffTick = 0.1f;
    private float _damageTick = 0.5f;

    private List<BuffEvent> _debuffs = new List<BuffEvent>();
    private List<BuffEvent> _damageBuffs = new List<BuffEvent>();

    public MagmaPuddleBigPlayState(ObjectBase owner)
    {
        _owner = owner as MagmaPuddleBig_Region006;
    }
    
    public override void Enter()
    {
        // The lists are built once; later Enter calls skip rebuilding when damage buffs were
        // found.
        if (_damageBuffs.Count <= 0)
        {
            SetSkillInfo();
        }

        _particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(1315, "AssetBundleCacheAutoDelete", _owner.transform);
        SingletonGameObjectBase<ParticleManager>.Instance.RemoveParticle(_particle.GetHashCode());
    }

    private void SetSkillInfo()
    {
        // Works on a clone of the owner's list, so the owner's _BuffEvents must already have been
        // set by SetObjectCode.
        List<BuffEvent> buffEvents = GameUtil.CloneBuffList(_owner._BuffEvents);

        for (int i = 0; i < buffEvents.Count; ++i)
        {
            if (Buff.IsDamageBuff(buffEvents[i]._BuffCode))
            {
                // With several damage buffs, the tick time of the last one wins.
                _damageTick = buffEvents[i]._BuffTickTime;
                _curDamageTime = 0f;
                _damageBuffs.Add(buffEvents[i]);
            }
            else
            {
                _debuffs.Add(buffEvents[i]);
            }
        }
    }

    public override void Update()
    {
        if (_owner.IsStageComplete() == true) return;

        // Each timer fires at most once per frame and is reset to the full tick instead of
        // carrying the overshoot, so a 0.2 s frame against a 0.1 s tick still yields one debuff
        // event.
        _curDamageTime -= Time.deltaTime;

        if (_curDamageTime <= 0f)
        {
            _curDamageTime = _damageTick;
            // OnMessage treats any key index other than 0 as the damage branch, so index 1 applies
            // _damageBuffs. With a 0.5 s tick at 60 fps, this fires on the first frame and then
            // about every 30 frames.
            _owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Attack, 1));
        }

        _curdebuffTime -= Time.deltaTime;

        if (_curdebuffTime <= 0f)
        {
            _curdebuffTime = _debuffTick;
            // No key index is passed here; OnMessage applies _debuffs only when the index is 0.
            _owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Attack));
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isSuccess = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent animEvent = evt as AnimationEvent;

                    switch (animEvent._AniEventType)
                    {
                        case AnimationEventType.Attack:
                            {
                                // Key index 0 selects the non-damage list; the same list instances
                                // are reused on every tick.
                                if (animEvent._KeyIndex == 0)
                                {
                                    // The owner's outgoing buff list is set to the same list right
                                    // before that list is distributed.
                                    _owner.SetSendBuffEvents(_debuffs);
                                    List<ObjectBase> damagedObjects = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(_debuffs);

                                    // Mission progress is reported only in Field scenes, and only
                                    // when the hero's actor root is among the objects reached.
                                    if (damagedObjects.Count > 0)
                                    {
                                        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field)
                                        {
                                            if (damagedObjects.Contains(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot) == true)
                                                SingletonGameObjectBase<FieldPlayManager>.Instance._FieldMissionManager.OnMissionMessage(FieldMissionType.Trap);
                                        }
                                    }
                                }
                                else
                                {
                                    _owner.SetSendBuffEvents(_damageBuffs);
                                    List<ObjectBase> damagedObjects = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(_damageBuffs);

                                    if (damagedObjects.Count > 0)
                                    {
                                        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field)
                                        {
                                            if (damagedObjects.Contains(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot) == true)
                                                SingletonGameObjectBase<FieldPlayManager>.Instance._FieldMissionManager.OnMissionMessage(FieldMissionType.Trap);
                                        }
                                    }
                                }
                                // Any Attack event counts as handled, even when nothing was hit;
                                // every other event returns false.
                                isSuccess = true;
                            }
                            break;
                    }
                }
                break;
        }

        return isSuccess;
    }

    public override void Leave()
    {
        base.Leave();
    }
}
