/*
 * Runs the attack loop of a FrostArea_Big trap. Entering the state splits the trap's buffs into a
 * damage list and a debuff list, then starts the trap's start and loop particles. Each Update
 * counts down a damage timer and a debuff timer. When a timer runs out, the state routes an Attack
 * AnimationEvent through the owner, with key index 1 meaning damage and 0 meaning debuffs.
 * OnMessage distributes the matching list through ObjectManager and reports a Trap mission when
 * the hero's actor root is hit in a Field scene. Nothing ticks once the stage is complete.
 */
using UnityEngine;
using System.Collections.Generic;

public class FrostArea_Big_State : State<object>
{
    protected FrostArea_Big _owner;

    /// <summary>
    /// Left at its default of 0, so the first debuff pulse fires on the first Update.
    /// </summary>
    protected float _curdebuffTime;
    protected float _debuffTick = 0.1f;
    private float _curDamageTime;
    /// <summary>
    /// Overwritten by the _BuffTickTime of the last damage buff found in SetSkillInfo.
    /// </summary>
    private float _damageTick = 0.5f;
    
    private List<BuffEvent> _debuffs = new List<BuffEvent>();
    private List<BuffEvent> _damageBuffs = new List<BuffEvent>();
    
    public FrostArea_Big_State(ObjectBase owner)
    {
        _owner = owner as FrostArea_Big;
    }

    public override void Enter()
    {
        // Skips rebuilding when damage buffs are already collected, so a second Enter does not add
        // them twice.
        if (_damageBuffs.Count <= 0)
        {
            SetSkillInfo();
        }

        _owner.StartEffect();
        _owner.LoopEffect();
    }

    void SetSkillInfo()
    {
        List<BuffEvent> skill1List = GameUtil.CloneBuffList(_owner._BuffEvents);

        for (int i = 0; i < skill1List.Count; i++)
        {
            if (Buff.IsDamageBuff(skill1List[i]._BuffCode))
            {
                _damageTick = skill1List[i]._BuffTickTime;
                // Zeroing here makes the damage pulse fire on the first Update.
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
        // Returning early freezes both timers while the stage is complete.
        if(_owner.IsStageComplete())
        {
            return;
        }

        // The reset to _damageTick drops any overshoot. For example, with a 0.5 tick and a 0.6 s
        // frame, the next pulse still waits a full 0.5 s.
        _curDamageTime -= Time.deltaTime;
        if (_curDamageTime <= 0)
        {
            _curDamageTime = _damageTick;
            _owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Attack, 1));
        }
        
        _curdebuffTime -= Time.deltaTime;
        if(_curdebuffTime <= 0)
        {
            _curdebuffTime = _debuffTick;
            // Key index 0 selects _debuffs in OnMessage.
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
                                // Index 0 selects the debuffs; any other value selects the damage
                                // list.
                                if (animationEvent._KeyIndex == 0)
                                {
                                    _owner.SetSendBuffEvents(_debuffs);
                                    setObjects = ObjectManager.Instance.AutoDistributionBuffs(_debuffs);
                                }
                                else
                                {
                                    _owner.SetSendBuffEvents(_damageBuffs);
                                    setObjects = ObjectManager.Instance.AutoDistributionBuffs(_damageBuffs);
                                }

                                // The mission is notified only when something was hit, the scene
                                // is Field, and the hero's actor root is in the hit list.
                                if (setObjects.Count > 0 && SceneManager.Instance._CurrentSceneType == SceneType.Field
                                    && setObjects.Contains(CharacterManager.Instance._Hero._ActorRoot))
                                {
                                    FieldPlayManager.Instance._FieldMissionManager.OnMissionMessage(FieldMissionType.Trap);
                                }
                                // Returns true for every Attack event and false for anything else.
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
