/*
 * Runs the attack loop of a FrostArea trap. On Enter it sorts the owner's buffs into damage and
 * non-damage lists, then starts the trap's start and loop effects. Update runs two countdown
 * timers. When one runs out, it sends an Attack AnimationEvent through the owner: key index 1 for
 * the damage list and 0 for the debuff list. OnMessage hands the chosen list to ObjectManager, and
 * if the hero is among the objects hit in a Field scene, it reports a Trap mission message. Both
 * timers are frozen while the owner reports the stage complete.
 */
using UnityEngine;
using System.Collections.Generic;

public class FrostAreaState : State<object>
{
    protected FrostArea _owner;

    /// <summary>
    /// Starts at 0, so the first Update already fires a debuff pulse.
    /// </summary>
    protected float _curdebuffTime;
    protected float _debuffTick = 0.1f;
    private float _curDamageTime;
    /// <summary>
    /// Replaced in SetSkillInfo by the tick time of the damage buff; with several damage buffs, the
    /// last one in the list wins.
    /// </summary>
    private float _damageTick = 0.5f;

    private List<BuffEvent> _debuffs = new List<BuffEvent>();
    private List<BuffEvent> _damageBuffs = new List<BuffEvent>();


    
    public FrostAreaState(ObjectBase owner)
    {
        _owner = owner as FrostArea;
    }

    public override void Enter()
    {
        // The lists are rebuilt only while no damage buff has been collected, so once one exists,
        // re-entering the state keeps the lists as they are.
        if (_damageBuffs.Count <= 0)
        {
            SetSkillInfo();
        }

        _owner.StartEffect();
        _owner.LoopEffect();
    }

    void SetSkillInfo()
    {
        // Works on the list returned by GameUtil.CloneBuffList rather than on _owner._BuffEvents
        // itself.
        List<BuffEvent> skill1List = GameUtil.CloneBuffList(_owner._BuffEvents);

        for (int i = 0; i < skill1List.Count; i++)
        {
            if (Buff.IsDamageBuff(skill1List[i]._BuffCode))
            {
                _damageTick = skill1List[i]._BuffTickTime;
                // Zeroing the timer makes the first damage pulse fire on the next Update.
                _curDamageTime = 0;
                _damageBuffs.Add(skill1List[i]);
            }
            else
            {
                _debuffs.Add(skill1List[i]);
            }
        }
    }
        
    public override void Update()
    {
        if(_owner.IsStageComplete())
        {
            return;
        }

        // The timer is reset to the full tick rather than carrying the overshoot. With a 0.5 s
        // tick at 60 fps, a pulse fires about every 30 frames.
        _curDamageTime -= Time.deltaTime;
        if (_curDamageTime <= 0)
        {
            _curDamageTime = _damageTick;
            // Key index 1 is what OnMessage below maps to the damage list.
            _owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Attack, 1));
        }
        
        _curdebuffTime -= Time.deltaTime;
        if(_curdebuffTime <= 0)
        {
            _curdebuffTime = _debuffTick;
            _owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Attack, 0));
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool returnValue = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent: 
                {
                    AnimationEvent animationEvent = evt as AnimationEvent;

                    switch (animationEvent._AniEventType)
                    {
                        case AnimationEventType.Attack:
                            {
                                List<ObjectBase> setObjects = null;
                                // Only key index 0 selects the debuffs; any other index selects
                                // the damage buffs.
                                if(animationEvent._KeyIndex == 0)
                                {
                                    // SetSendBuffEvents runs before distribution so the owner has
                                    // processed the list before ObjectManager applies it.
                                    _owner.SetSendBuffEvents(_debuffs);
                                    setObjects = ObjectManager.Instance.AutoDistributionBuffs(_debuffs);
                                }
                                else
                                {
                                    _owner.SetSendBuffEvents(_damageBuffs);
                                    setObjects = ObjectManager.Instance.AutoDistributionBuffs(_damageBuffs);
                                }

                                if (setObjects.Count > 0 && SceneManager.Instance._CurrentSceneType == SceneType.Field
                                    && setObjects.Contains(CharacterManager.Instance._Hero._ActorRoot))
                                {
                                    FieldPlayManager.Instance._FieldMissionManager.OnMissionMessage(FieldMissionType.Trap);
                                }

                                // Any Attack event counts as handled; every other event returns
                                // false.
                                returnValue = true;
                                break;
                            }
                    }
                }
                break;
        }

        return returnValue;
    }

    public override void Leave()
    {
        base.Leave();
    }
}
