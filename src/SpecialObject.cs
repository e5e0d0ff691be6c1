/*
 * A pickup object for a stage. On spawn it reads its pickup radius and lifetime from the data
 * table. Unless a buff code was preset, it picks one by weighted random roll and builds up to two
 * buff events from that code's columns. Its state machine then runs in three steps. The cast state
 * plays the start clip. The loop state counts down the lifetime and hands the buffs to the hostile
 * actor closest to the object. The destroy state plays the end clip and asks ObjectManager to
 * remove the object. SetBallBuffs, AttachSpawnAction and AttachApplyAction only take effect when
 * called before Spawn.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using Vectrosity;

using OBTARIX;
using Drop;
using static Skill;

using ClientCommon;

//------------------------------------------------------------------------------------------------------------------------
public class SpecialObject : StageObjectBase
{
    /// <summary>
    /// Buff events handed to the chosen actor on pickup. Awake sets this to an empty list, and
    /// GetBallBuffs replaces it once a buff code is known.
    /// </summary>
    public List<BuffEvent> _BuffEvents { get; protected set; }
    /// <summary>
    /// Pickup radius in world units. It is the table's vision value times 0.01, so 150 becomes 1.5.
    /// It is also returned as _Radius, which the loop state passes to the actor search.
    /// </summary>
    protected float _vision = 0;

    /// <summary>
    /// Seconds left before the object expires. It is loaded from life_time, and the loop state
    /// counts it down only while it is positive.
    /// </summary>
    public float _LifeTime;
    /// <summary>
    /// Set by the destroy state just before it asks ObjectManager to destroy the object.
    /// </summary>
    public bool _IsUsed;

    public override float _Radius { get { return _vision; } }

    public string _AnimationPrefix { get; protected set; }
    public Animation _Animation { get; protected set; }

    /// <summary>
    /// Code whose buff columns fill _BuffEvents; zero means none has been chosen yet. A nonzero
    /// value set through SetBallBuffs before spawn makes InitStageObjectParameter skip its random
    /// pick.
    /// </summary>
    public int _BuffCode { get; protected set; }

    /// <summary>
    /// Called with this object only when the random pick in InitStageObjectParameter chooses a
    /// code. It must therefore be attached before Spawn to run at all.
    /// </summary>
    public Action<SpecialObject> _SpawnAction { get; protected set; }
    /// <summary>
    /// Called after a pickup, with the receiving actor's unique code.
    /// </summary>
    public Action<SpecialObject, int> _ApplyAction { get; protected set; }

    //------------------------------------------------------------------------------------------------------------------------
    protected override void InitObjectRootComponent()
    {
    }

    //------------------------------------------------------------------------------------------------------------------------
    protected override void Awake()
    {
        base.Awake();

        _BuffEvents = new List<BuffEvent>();

        _IsDetect = false;
    }

    //------------------------------------------------------------------------------------------------------------------------
    protected override void _Spawn()
    {
        base._Spawn();
    }

    //------------------------------------------------------------------------------------------------------------------------
    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        // The Animation is looked up only once a mesh exists. Without a mesh it stays null, and
        // the cast state then skips the start clip.
        if (_PartsController != null && _PartsController._MeshObject != null)
            _Animation = _PartsController._MeshObject.GetComponentInChildren <Animation>();
    }

    //------------------------------------------------------------------------------------------------------------------------
    protected override void SetPartController()
    {
        // Uses the arena parts controller, which loads the prefab as an arena asset instead of a
        // stage-zone asset.
        _PartsController = new ArenaStageObjectPartsController(this, CompletePartsControllerProcess, RemovePartsControllerComponent);
    }

    //------------------------------------------------------------------------------------------------------------------------
    protected override void SetForceGroup()
    {
        _ForceGroup = Constants.ForceGroupType.Object;
        // The loop state searches this group for the actor that picks the object up.
        _HostileForceGroup = Constants.ForceGroupType.Player;
    }

    //------------------------------------------------------------------------------------------------------------------------
    public virtual void Use() { }

    //------------------------------------------------------------------------------------------------------------------------
    public virtual void TimeUp() { }

    //------------------------------------------------------------------------------------------------------------------------
    public override void InitStageObjectParameter()
    {
        _vision = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "vision") * 0.01f;
        _LifeTime = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "life_time");

        // A preset code wins. The weighted pick below and the spawn callback are skipped, because
        // SetBallBuffs already built the buffs.
        if (_BuffCode != 0)
            return;

        // 신비한 공 버프 갯수
        string strColName = "buff";
        int skipNum = 1;
        string strPostFix = "_code";
        // Candidate codes come from the object's buff-prefixed _code columns.
        List<int> BuffCodes = GameUtil.GetColumnCodeListToInt(_ObjectCode, strColName, skipNum, strPostFix);

        // 신비한 공 버프 비율
        Dictionary<int, int> dicRates = new Dictionary<int, int>();

        // Builds running totals of the rates, so each code owns a band of the roll. With rates 30
        // and 70 the totals are 30 and 100. A code listed twice makes Dictionary.Add throw.
        int temp = 0;
        for (int i = 0; i < BuffCodes.Count; i++)
        {
            temp += (int)SingletonGameObjectBase<DataTable>.Instance.GetData(BuffCodes[i], "rate");
            dicRates.Add(BuffCodes[i], temp);
        }

        // Integer Random.Range excludes its upper bound, so the roll runs from 0 through the
        // total. With totals 30 and 100, rolls 0 to 30 pick the first code and 31 to 100 pick the
        // second. With no candidates the roll is 0, nothing matches and _BuffCode stays 0.
        int randome = UnityEngine.Random.Range(0, temp + 1);

        foreach (var iter in dicRates)
        {
            if (randome <= iter.Value)
            {
                _BuffCode = iter.Key;
                break;
            }
        }

        // Only a successful pick fires the spawn callback and builds buffs; otherwise _BuffEvents
        // stays as Awake left it.
        if (_BuffCode != 0)
        {
            if (_SpawnAction != null)
                _SpawnAction(this);

            _BuffEvents = GetBallBuffs(_BuffCode);
        }
    }

    //------------------------------------------------------------------------------------------------------------------------
    public override void InitStateMachine()
    {
        // Cast plays the start clip, idle waits for a pickup or a timeout, and destroy plays the
        // end clip and removes the object.
        _StateMachine.AddState(Constants.ObjectState.StageObjectOpen, new SpecialObjectCastState(this));
        _StateMachine.AddState(Constants.ObjectState.StageObjectIdle, new SpecialObjectLoopState(this));
        _StateMachine.AddState(Constants.ObjectState.StageObjectDestroy, new SpecialObjectDestroyState(this));

        // Passing true reports the state through the network proxy. Base ChangeState only queues
        // the switch until creation completes.
        ChangeState(Constants.ObjectState.StageObjectOpen, true);
    }

    //------------------------------------------------------------------------------------------------------------------------
    protected List<BuffEvent> GetBallBuffs(int skillCode)
    {
        // Reads up to two buff slots, buff1 and buff2, from the given code's row. A slot whose
        // code is zero is skipped, so the list may hold zero, one or two events.
        List<BuffEvent> buffEvents = new List<BuffEvent>();

        for (int i = 1; i <= 2; ++i)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            string postColName = "buff" + i;
            sb.Length = 0;
            sb.Append(postColName);
            sb.Append("_code");
            int buffCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(skillCode, sb.ToString());

            if (buffCode == 0)
                continue;

            BuffEventInfo buffEventInfo = null;

            // Damage buffs are left out; only non-damage buffs become events.
            if (false == Buff.IsDamageBuff(buffCode))
            {
                buffEventInfo = new BuffEventInfo(skillCode);
                buffEventInfo._Owner = this;
                buffEventInfo._BuffCode = buffCode;
                buffEventInfo._BuffTotalTime = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(skillCode, postColName + "_time");
                buffEventInfo._StatusCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(skillCode, "status" + i + "_code");

                // Tick time is read only when the column exists; otherwise the field keeps
                // whatever the constructor gave it.
                if (SingletonGameObjectBase<DataTable>.Instance.HasData(skillCode, postColName + "_tictime") == true)
                    buffEventInfo._BuffTickTime = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(skillCode, postColName + "_tictime");

                buffEventInfo._BuffValueType = (BuffValueType)(int)SingletonGameObjectBase<DataTable>.Instance.GetData(skillCode, postColName + "_type");

                buffEventInfo._BuffAreaType = (BuffAreaType)(int)SingletonGameObjectBase<DataTable>.Instance.GetData(skillCode, postColName + "_area_type");
                buffEventInfo._BuffValue = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(skillCode, postColName + "_value");
                // Reach and scope are stored in hundredths, so a table value of 300 becomes 3.
                buffEventInfo._BuffReach = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(skillCode, postColName + "_reach") * 0.01f;
                buffEventInfo._BuffAngle = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(skillCode, postColName + "_angle");
                buffEventInfo._BuffScope = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(skillCode, postColName + "_scope") * 0.01f;
                buffEventInfo._TargetType = (BuffTargrtType)(int)SingletonGameObjectBase<DataTable>.Instance.GetData(skillCode, postColName + "_target");

                buffEvents.Add(new BuffEvent(buffEventInfo));
            }
        }

        return buffEvents;
    }

    //------------------------------------------------------------------------------------------------------------------------
    public void AttachApplyAction(Action<SpecialObject, int> applyAction)
    {
        _ApplyAction = applyAction;
    }

    //------------------------------------------------------------------------------------------------------------------------
    public void AttachSpawnAction(Action<SpecialObject> spawnAction)
    {
        _SpawnAction = spawnAction;
    }

    //------------------------------------------------------------------------------------------------------------------------
    public void SetBallBuffs(int skillCode)
    {
        // Call before Spawn to fix the buff instead of using the weighted random pick. The spawn
        // callback then does not run.
        _BuffCode = skillCode;
        _BuffEvents = GetBallBuffs(skillCode);
    }
}

//------------------------------------------------------------------------------------------------------------------------
public class SpecialObjectStateBase : State<object>
{
    protected SpecialObject _owner;

    /// <summary>
    /// _owner is null when the owner is not a SpecialObject.
    /// </summary>
    public SpecialObjectStateBase(StageObjectBase owner) { _owner = owner as SpecialObject; }
}

//------------------------------------------------------------------------------------------------------------------------
public class SpecialObjectCastState : SpecialObjectStateBase
{
    protected Transform _start;
    protected ParticleSystem _system;

    public SpecialObjectCastState(StageObjectBase owner) : base(owner) { }

    public override void Enter()
    {
        // The start effect is looked up under particle_start, and only its Particle_1 child is
        // played, together with its children.
        _start = _owner.transform.FindTransformByName("particle_start");

        if (_start != null)
        {
            Transform tf = _start.FindTransformByName("Particle_1");

            if (tf != null)
            {
                _system = tf.GetComponent<ParticleSystem>();
                _system.Play(true);
            }
        }

        // Without an Animation the start clip is skipped, and Update then never moves on to idle.
        if (_owner._Animation != null)
        {
            string clip = _owner._AnimationPrefix +"start";

            // The clip plays once, so isPlaying turns false when it ends; Update waits for exactly
            // that.
            _owner._Animation[clip].wrapMode = WrapMode.Once;
            _owner._Animation.Play(clip);
        }

        // 힐공 사운드
        
        if (_owner is Ball_Healing)
        {
            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_buff, 1f, false);
        }
    }

    public override void Update()
    {
        base.Update();

        // Moves to idle only after the start clip has finished, hiding the start effects first.
        if (_owner._Animation != null && !_owner._Animation.isPlaying)
        {
            _start.gameObject.SetActive(false);
            _owner._StateMachine.ChangeState(Constants.ObjectState.StageObjectIdle);
        }
    }
}

//------------------------------------------------------------------------------------------------------------------------
public class SpecialObjectLoopState : SpecialObjectStateBase
{
    protected Transform _loop;

    public SpecialObjectLoopState(StageObjectBase owner) : base(owner) { }

    public override void Enter()
    {
        _loop = _owner.transform.FindTransformByName("particle_loop");

        if (_loop != null)
        {
            // Every particle system under particle_loop is set to loop so the effect lasts until a
            // pickup or a timeout. Then Particle_1 plays together with its children.
            ParticleSystem[] systems = _loop.GetComponentsInChildren<ParticleSystem>();

            for (int i = 0; i < systems.Length; i++)
            {
                systems[i].loop = true;
            }

            Transform tf = _loop.FindTransformByName("Particle_1");

            if (tf != null)
            {
                ParticleSystem system = tf.GetComponent<ParticleSystem>();
                system.Play(true);                
            }
        }

        string clip = _owner._AnimationPrefix + "loop";

        // The loop clip repeats until this state is left.
        _owner._Animation[clip].wrapMode = WrapMode.Loop;
        _owner._Animation.Play(clip);
    }

    public override void Update()
    {
        bool isComplete = false;

        // The lifetime is decremented only while positive. A lifetime of 0 from the table
        // therefore ends the object on its first frame in this state.
        if (_owner._LifeTime > 0)
            _owner._LifeTime -= Time.deltaTime;

        // Hostile actors within _Radius of the object are the candidates.
        var actorList = SingletonGameObjectBase<ObjectManager>.Instance.FindActorList(_owner, _owner._Radius, _owner._HostileForceGroup);
        Actor firstActor = null;

        // The first actor becomes the current pick, and the rest are compared against it.
        switch (actorList.Count)
        {
            case 0: break;
            case 1:
                firstActor = actorList[0];
                actorList.RemoveAt(0);
                break;
            default:
                firstActor = actorList[0];
                actorList.RemoveAt(0);

                for (int i = 0; i < actorList.Count; i++)
                {
                    // Compares the distance to each actor's edge: center distance minus radius,
                    // floored at 0. An actor 3 away with radius 1 scores 2 and beats one 2.5 away
                    // with radius 0.
                    float firstDistanceSq = Mathf.Max(Vector3.Distance(_owner.transform.position, firstActor.transform.position) - firstActor._Radius, 0);
                    float tempDistanceSq = Mathf.Max(Vector3.Distance(_owner.transform.position, actorList[i].transform.position) - actorList[i]._Radius, 0);

                    if (tempDistanceSq < firstDistanceSq)
                        firstActor = actorList[i];
                }

                break;
        }

        if (firstActor != null)
        {
            // The stored events pass through CloneBuffList and then Clone for each message, so
            // _BuffEvents itself is never sent.
            List<BuffEvent> buffs = GameUtil.CloneBuffList(_owner._BuffEvents);

            for (int i = 0; i < buffs.Count; i++)
            {
                firstActor.OnMessage(_owner, buffs[i].Clone());
            }

            // Use is the subclass hook for a pickup; the apply callback then receives the actor's
            // unique code.
            _owner.Use();

            isComplete = true;

            if( _owner._ApplyAction != null)
                _owner._ApplyAction(_owner, firstActor._UniqueCode);
        }

        // Checked after the pickup, so when both happen in one frame, Use and TimeUp both run.
        if (_owner._LifeTime <= 0)
        {
            _owner.TimeUp();

            isComplete = true;
        }

        // Either outcome hides the loop effects and moves to destroy.
        if (isComplete)
        {
            _loop.gameObject.SetActive(false);
            _owner._StateMachine.ChangeState(Constants.ObjectState.StageObjectDestroy);
        }
    }
}

//------------------------------------------------------------------------------------------------------------------------
public class SpecialObjectDestroyState : SpecialObjectStateBase
{
    protected Transform _end;
    protected ParticleSystem _system;

    public SpecialObjectDestroyState(StageObjectBase owner) : base(owner) { }

    public override void Enter()
    {
        _end = _owner.transform.FindTransformByName("particle_end");

        if (_end != null)
        {
            Transform tf = _end.FindTransformByName("Particle_1");

            if (tf != null)
            {
                _system = tf.GetComponent<ParticleSystem>();
                _system.Play(true);
            }
        }

        // The end clip plays once, and Update destroys the object when it stops.
        string clip = _owner._AnimationPrefix + "end";

        _owner._Animation[clip].wrapMode = WrapMode.Once;
        _owner._Animation.Play(clip);

        // In infinity mode an extra sound plays when this object is that mode's heal ball.
        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.ModeInfinity
            && _owner._ObjectCode == SingletonGameObjectBase<ModeInfinityManager>.Instance._HealBallCode)
        {
            SingletonGameObjectBase<SoundManager>.Instance.Play(454210, 1f);
        }
    }

    public override void Update()
    {
        base.Update();

        // When the end clip finishes, the end effect is hidden, _IsUsed is set and ObjectManager
        // destroys the object by its unique code.
        if (!_owner._Animation.isPlaying)
        {
            _end.gameObject.SetActive(false);

            _owner._IsUsed = true;
            SingletonGameObjectBase<ObjectManager>.Instance.DestroyObject(_owner._UniqueCode);
        }
    }
}
