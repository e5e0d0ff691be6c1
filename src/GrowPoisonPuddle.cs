/*
 * Defines a poison puddle trap that grows while it has living targets. SetObjectCode loads the
 * buffs and takes the puddle's lifetime from the first buff's total time.
 * GrowPoisonPuddlePlayState caches the bubble particle systems, attacks every 0.4 s with a fresh
 * clone of the buffs, and every 0.5 s enlarges the puddle by 0.2 while at least one living target
 * is found. Growing rescales the mesh, the buff range and the bubble particles together. The play
 * state switches to GrowPoisonPuddleEndState when the lifetime runs out, the casting monster is
 * gone, or the stage is complete. The end state then marks the object dead, removes it and
 * destroys its game object.
 */
using UnityEngine;
using System.Collections.Generic;

public class GrowPoisonPuddleSound
{
    static int[] _soundPaths = null;
    static void SetSounds()
    {
        if (_soundPaths == null)
        {
            _soundPaths = new int[]
            {
                454409,		//덫_교차강타
            };
        }
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}

public class GrowPoisonPuddle : TrapBase
{
    public List<BuffEvent> _BuffEvents { get; protected set; }

    /// <summary>
    /// Remaining lifetime in seconds, counted down by the play state; a value of 0 or less is
    /// replaced by 10 on Enter.
    /// </summary>
    public float _totalTime;

    /// <summary>
    /// A value of 0 disables the caster check. Otherwise the puddle ends as soon as no actor in
    /// ObjectManager has this unique code.
    /// </summary>
    public int _CastMonsterUniqueCode;

    public override void SetObjectCode(int code)
    {
        base.SetObjectCode(code);

        _BuffEvents = GameUtil.GetBuffs((int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, "trap_skill1_code"), this);

        if (_BuffEvents.Count > 0)
        {
            // Only the first buff's _BuffTotalTime is used as the lifetime.
            _totalTime = _BuffEvents[0]._BuffTotalTime;
        }
    }
    
    /// <summary>
    /// Left empty, so the mesh stays visible and is scaled by GrowPuddle.
    /// </summary>
    public override void InitMeshObjectComponent()
    {
        
    }
    
    public override void InitStateMachine()
    {
        _StateMachine.AddState(Constants.ObjectState.CommonAttack, new GrowPoisonPuddlePlayState(this));
        _StateMachine.AddState(Constants.ObjectState.CommonEnd, new GrowPoisonPuddleEndState(this));
        ChangeState(Constants.ObjectState.CommonAttack);
    }


    /// <summary>
    /// Replaces the damage stats of each outgoing DamageEvent with the trap's own attack values,
    /// zero extra critical ratio and an ignore-defense value of 1. Buffs that are not DamageEvent
    /// pass through unchanged.
    /// </summary>
    public override void SetSendBuffEvent(BuffEvent evt)
    {
        var dmg = evt as DamageEvent;
        if (dmg != null)
        {
            dmg._NormalAtkMin = _MinNormalAtk;
            dmg._NormalAtkMax = _MaxNormalAtk;
            dmg._CriProbability = _CriProbability;
            dmg._CriAtkAddRatio = 0;
            dmg._IgnoreDefenseValue = 1f;
        }
    }
}

public class GrowPoisonPuddlePlayState : State<object>
{
    protected GrowPoisonPuddle _owner;

    protected float _curTime;
    protected float _curCheckTick;
    /// <summary>
    /// Timing and growth settings: attack every 0.4 s, grow check every 0.5 s, +0.2 per growth, and
    /// growth capped at 6, so the largest scale is 7.
    /// </summary>
    protected float _atkTick = 0.4f;
    protected float _growCheckTick = 0.5f;
    protected float _growScaleDelta = 0.2f;
    protected float _maxGrowScale = 6f;

    /// <summary>
    /// Growth accumulated since Enter, added to 1 to give the current scale.
    /// </summary>
    protected float _totalGrowScale;

    protected float _totalTime;

    /// <summary>
    /// Base radius, set in Enter, from which each buff's _BuffScope is derived.
    /// </summary>
    protected float _area01FirstSize;
    private Transform _puddle;

    protected float _bubble00FirstSize;
    protected float _bubble00FirstRate;
    private ParticleSystem _bubble00;

    private ParticleSystem _bubble01;

    private ParticleSystem _bubble03;

    private ParticleSystem _bubble04;

    public GrowPoisonPuddlePlayState(ObjectBase owner)
    {
        _owner = owner as GrowPoisonPuddle;
    }

    public override void Enter()
    {
        // Particle systems are matched by exact name. A missing name leaves its field null, and
        // GrowPuddle then does nothing.
        ParticleSystem[] particles = _owner.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particles.Length; i++)
        {
            switch (particles[i].name)
            {
                case "bubble00":
                    _bubble00 = particles[i];
                    break;
                case "bubble01":
                    _bubble01 = particles[i];
                    break;
                case "bubble03":
                    _bubble03 = particles[i];
                    break;
                case "bubble04":
                    _bubble04 = particles[i];
                    break;
            }
        }

        _puddle = _owner._PartsController._MeshObject.transform;

        _area01FirstSize = 0.03f;

        // The original size and rate are captured once, so each GrowPuddle call scales from them
        // instead of compounding.
        _bubble00FirstSize = _bubble00.startSize;
        _bubble00FirstRate = _bubble00.emissionRate;

        if (_owner._totalTime <= 0)
        {
            _owner._totalTime = 10.0f;
        }

        // Applies the baseline scale of 1, which sets _BuffScope to 0.03 × 1 × 0.5 = 0.015 and
        // doubles the bubbles' rate and size.
        GrowPuddle(0);
    }

    public override void Update()
    {
        _owner._totalTime -= Time.deltaTime;
        if (_owner._totalTime <= 0)
        {
            _owner.ChangeState(Constants.ObjectState.CommonEnd);
            return;
        }

        // Ends the puddle if its casting monster is no longer in the actor list.
        if (_owner._CastMonsterUniqueCode != 0)
        {
            List<Actor> actors = ObjectManager.Instance.GetActorsList();

            if (actors.Find(x =>
            {
                return x._UniqueCode == _owner._CastMonsterUniqueCode;
            }) == null)
            {
                _owner.ChangeState(Constants.ObjectState.CommonEnd);
                return;
            }
        }

        // The grow cooldown only counts down while positive, so it stays at or below 0 until a
        // growth resets it.
        if (_curCheckTick > 0)
        {
            _curCheckTick -= Time.deltaTime;

        }

		List<ObjectBase> setTargets = ObjectManager.Instance.SearchBuffsTargets(_owner._BuffEvents); 
		// Iterates in reverse so RemoveAt does not shift entries that are still unchecked.
		for (int i = setTargets.Count-1; i>=0; --i) {
			if( setTargets[i]._IsDie ) {
				setTargets.RemoveAt(i);
			}
		}
		
        // Growth requires a living target. For example, five growths give a total of 1.0 and a
        // scale of 2.0.
        if (_curCheckTick <= 0 && setTargets.Count > 0)
        {
            _curCheckTick = _growCheckTick;

            GrowPuddle(_growScaleDelta);
        }

        if (_curTime > 0)
        {
            _curTime -= Time.deltaTime;
        }
        // _curTime starts at 0, so the first attack fires on the first Update and then every 0.4
        // s.
        if (_curTime <= 0)
        {
            _curTime = _atkTick;
            _owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Attack, 0));
        }
                

        // Checked after the attack, so a final attack can still go out in the frame the stage
        // completes.
        if (_owner.IsStageComplete() && _owner._StateMachine._CurrentKey != Constants.ObjectState.CommonEnd)
        {
            _owner.ChangeState(Constants.ObjectState.CommonEnd);
            return;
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
                                // Cloned on every attack rather than once, so each distributed
                                // list reflects the latest _BuffScope set by GrowPuddle.
                                List<BuffEvent> buffList = GameUtil.CloneBuffList(_owner._BuffEvents);

                                _owner.SetSendBuffEvents(buffList);

                                List<ObjectBase> setObjects = ObjectManager.Instance.AutoDistributionBuffs(buffList);

                                if (setObjects.Count > 0 && SceneManager.Instance._CurrentSceneType == SceneType.Field
                                    && setObjects.Contains(CharacterManager.Instance._Hero._ActorRoot))
                                {
                                    FieldPlayManager.Instance._FieldMissionManager.OnMissionMessage(FieldMissionType.Trap);
                                }

                                returnValue = true;
                                break;
                            }
                    }
                }
                break;
        }

        return returnValue;
    }
    
    protected void GrowPuddle(float growScaleDelta)
    {
        // Returns without changes if the mesh or any of the four bubble systems was not found.
        if (_puddle == null
            || _bubble00 == null
            || _bubble01 == null
            || _bubble03 == null
            || _bubble04 == null)
        {
            return;
        }

        // Clamped at the cap. For example, 5.9 + 0.2 gives 6.0, and further growth keeps it at
        // 6.0, a scale of 7.
        _totalGrowScale = Mathf.Min(_totalGrowScale + growScaleDelta, _maxGrowScale);

        float growScale = 1f + _totalGrowScale;

        Vector3 growScaleVector = Vector3.one * growScale;

        _puddle.localScale = growScaleVector;

        for (int i = 0; i < _owner._BuffEvents.Count; i++)
        {
            // Range grows with the scale: at scale 7 it is 0.03 × 7 × 0.5 = 0.105. An angle of 360
            // covers a full circle.
            _owner._BuffEvents[i]._BuffScope = _area01FirstSize * growScale * 0.5f;
            _owner._BuffEvents[i]._BuffAngle = 360;
        }

        // Computed as original × (1 + scale). For example, an original rate of 10 at scale 2 gives
        // 30. All four bubbles use bubble00's original values.
        float bubble00NewRate = _bubble00FirstRate + (_bubble00FirstRate * growScale);
        float bubble00NewSize = _bubble00FirstSize + (_bubble00FirstSize * growScale);
        _bubble00.emissionRate = bubble00NewRate;
        _bubble00.startSize = bubble00NewSize;

        // The first child of each bubble system and every particle system under it get the same
        // rate and size.
        Transform bubble00Child = _bubble00.transform.GetChild(0);
        if (bubble00Child != null)
        {
            ParticleSystem[] childParticles = bubble00Child.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < childParticles.Length; i++)
            {
                childParticles[i].emissionRate = bubble00NewRate;
                childParticles[i].startSize = bubble00NewSize;
            }
        }

        _bubble01.emissionRate = bubble00NewRate;
        _bubble01.startSize = bubble00NewSize;

        Transform bubble01Child = _bubble01.transform.GetChild(0);
        if (bubble01Child != null)
        {
            ParticleSystem[] childParticles = bubble01Child.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < childParticles.Length; i++)
            {
                childParticles[i].emissionRate = bubble00NewRate;
                childParticles[i].startSize = bubble00NewSize;
            }
        }

        _bubble03.emissionRate = bubble00NewRate;
        _bubble03.startSize = bubble00NewSize;

        Transform bubble03Child = _bubble03.transform.GetChild(0);
        if (bubble03Child != null)
        {
            ParticleSystem[] childParticles = bubble03Child.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < childParticles.Length; i++)
            {
                childParticles[i].emissionRate = bubble00NewRate;
                childParticles[i].startSize = bubble00NewSize;
            }
        }

        _bubble04.emissionRate = bubble00NewRate;
        _bubble04.startSize = bubble00NewSize;

        Transform bubble04Child = _bubble04.transform.GetChild(0);
        if (bubble04Child != null)
        {
            ParticleSystem[] childParticles = bubble04Child.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < childParticles.Length; i++)
            {
                childParticles[i].emissionRate = bubble00NewRate;
                childParticles[i].startSize = bubble00NewSize;
            }
        }
    }
}

public class GrowPoisonPuddleEndState : State<object>
{
    protected GrowPoisonPuddle _owner;

    public GrowPoisonPuddleEndState(ObjectBase owner)
    {
        _owner = owner as GrowPoisonPuddle;
    }

    public override void Enter()
    {
        // The object is marked dead, removed from the dead list, then its game object is
        // destroyed, in that order.
        ObjectManager.Instance.DieObject(_owner._UniqueCode);
        ObjectManager.Instance.RemoveDieObject(_owner._UniqueCode);

        ResourceManager.Instance.DestroyObject(_owner.gameObject);
    }
}
