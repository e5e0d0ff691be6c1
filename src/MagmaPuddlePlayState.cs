/*
 * Runs the single-player play loop of the magma puddle. A damage timer and a debuff timer each
 * send an Attack event to the owner. OnMessage uses the event's key index to choose which of the
 * two buff lists to distribute. The lists come from splitting the owner's buffs once in
 * SetSkillInfo. A hit on the hero in a Field scene is reported to the field mission manager as
 * trap progress.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagmaPuddlePlayState : State<object>
{
    protected MagmaPuddle_Region006 _owner;
    protected SimpleParticle _particle = null;

    /// <summary>
    /// Both countdowns start at 0, so the first Update sends a damage event and a debuff event
    /// together.
    /// </summary>
    protected float _curdebuffTime = 0f;
    private float _curDamageTime = 0f;

    /// <summary>
    /// The 0.5 s damage default holds only when no damage buff supplies its own tick time.
    /// </summary>
    protected float _debuffTick = 0.1f;
    private float _damageTick = 0.5f;

    private List<BuffEvent> _debuffs = new List<BuffEvent>();
    private List<BuffEvent> _damageBuffs = new List<BuffEvent>();

    public MagmaPuddlePlayState(ObjectBase owner)
    {
        _owner = owner as MagmaPuddle_Region006;
    }
    
    public override void Enter()
    {
        // Guards against refilling the lists on re-entry once damage buffs are present.
        if (_damageBuffs.Count <= 0)
        {
            SetSkillInfo();
        }

        _particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(1314, "AssetBundleCacheAutoDelete", _owner.transform);
        SingletonGameObjectBase<ParticleManager>.Instance.RemoveParticle(_particle.GetHashCode());
    }

    private void SetSkillInfo()
    {
        // The owner's _BuffEvents must already be set; the split works on a clone of it.
        List<BuffEvent> buffEvents = GameUtil.CloneBuffList(_owner._BuffEvents);

        for (int i = 0; i < buffEvents.Count; ++i)
        {
            if (Buff.IsDamageBuff(buffEvents[i]._BuffCode))
            {
                // Only one damage interval is kept, so with several damage buffs the last one's
                // tick time applies.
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

        // A long frame still triggers just one event per timer, and the timer restarts at the full
        // tick.
        _curDamageTime -= Time.deltaTime;

        if (_curDamageTime <= 0f)
        {
            _curDamageTime = _damageTick;
            // Key index 1 falls into the else branch of OnMessage and applies _damageBuffs. At a
            // 0.5 s tick and 60 fps, that is the first frame and then roughly every 30th frame.
            _owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Attack, 1));
        }

        _curdebuffTime -= Time.deltaTime;

        if (_curdebuffTime <= 0f)
        {
            _curdebuffTime = _debuffTick;
            // This event carries no explicit key index; OnMessage sends only index 0 to the
            // _debuffs branch.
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
                                // Index 0 means non-damage buffs; both lists keep the same
                                // instances across ticks.
                                if (animEvent._KeyIndex == 0)
                                {
                                    // The owner's send list is pointed at the list just before it
                                    // is distributed.
                                    _owner.SetSendBuffEvents(_debuffs);
                                    List<ObjectBase> damagedObjects = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(_debuffs);

                                    if (damagedObjects.Count > 0)
                                    {
                                        // Reports trap mission progress only in a Field scene, and
                                        // only if the hero's actor root was among those reached.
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
                                // Returns true for every Attack event, hit or not; all other
                                // events return false.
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
