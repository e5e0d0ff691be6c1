/*
 * Drives the leaf trap attack cycle as two states that hand control to each other through the
 * owner's state machine. The attack state first waits out an optional start delay and then plays
 * the attack clip. After a StartAni animation event raises the trap, it sends the owner an Attack
 * event every half second until the clip passes its return point, and each Attack applies the
 * owner's buffs around every child trap. When the clip stops, the delay state waits out the
 * skill's table delay, then goes back to attack or to idle depending on the current target. The
 * end-game state only loops the idle clip.
 */
using UnityEngine;
using System.Collections.Generic;
using Cs;

public class LeafTrapAttackState : LeafTrapBaseState
{
    public enum State { Ready, Play }

    /// <summary>
    /// Ready while the start delay counts down, Play once the attack clip has started; Enter and
    /// Leave both set it back to Ready, so every visit begins with the delay.
    /// </summary>
    protected LeafTrapAttackState.State _state = LeafTrapAttackState.State.Ready;

    /// <summary>
    /// Clip time after which the trap counts as lowered and timed Attack events stop; set when the
    /// clip starts.
    /// </summary>
    protected float _returnTime = 0f;
    protected float _curTick = 0f;
    /// <summary>
    /// Interval between timed Attack events while raised: if the trap stays raised for 1.2 seconds,
    /// events go out at about 0.5 and 1.0 seconds.
    /// </summary>
    protected float _tick = 0.5f;
    /// <summary>
    /// Set by the StartAni event and cleared once the clip passes _returnTime; UpdatePlay sends
    /// Attack events only while it is true.
    /// </summary>
    protected bool _isUp = false;

    /// <summary>
    /// Seconds to wait in Ready before the clip starts; supplied through SetActionValue and reset
    /// to 0 by Leave.
    /// </summary>
    protected float _attackStartDelay = 0;

    /// <summary>
    /// -1 means no Attack event has been handled in this visit; the first Attack stores its
    /// damage-buff target count here.
    /// </summary>
    protected int _firstAttackCount = -1;

    public LeafTrapAttackState(ObjectBase owner) : base(owner)
    { 
    }

    /// <summary>
    /// Takes the start delay from the first argument only when it is a boxed float, so any other
    /// type keeps the current delay; the array must hold at least one element.
    /// </summary>
    public override void SetActionValue(params object[] args)
    {
        if (args[0] is float)
            _attackStartDelay = (float)args[0];
    }

    public override void Enter()
    {
        _state = State.Ready;
    }
    public override void Update()
    {
        switch (_state)
        {
            case State.Ready: UpdateReady(); break;
            case State.Play: UpdatePlay(); break;
        }
    }

    protected void UpdateReady()
    {
        // The delay only counts down while positive, so a delay of 0.3 with 0.1-second frames
        // starts the clip around the third frame.
        if (_attackStartDelay > 0)
            _attackStartDelay -= Time.deltaTime;

        if (_attackStartDelay <= 0)
        {
            _state = State.Play;
            // Play's return value is on the clip's time scale, and 82% of it marks where timed
            // attacks stop: a return of 1.0 gives a _returnTime of 0.82.
            _returnTime = _owner._AnimationController.Play("atk01", 2f, WrapMode.Once) * 0.82f;
            _owner._ObjectAudioController.PlaySound(454400);
            // The tick restarts full, so the first timed Attack comes one _tick after the trap is
            // raised rather than on the first raised frame.
            _curTick = _tick;
            SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey("effect"), "AssetBundleCacheAutoDelete", _owner.transform);
        }
    }

    protected void UpdatePlay()
    {
        // Past the return point the trap is treated as lowered, which stops timed Attack events
        // while the rest of the clip plays out.
        if (_owner._AnimationController._CurClip.time > _returnTime)
            _isUp = false;

        //공격 모션이 끝남
        if (!_owner._AnimationController._IsPlaying)
        {
            // Returns right after the change, so no Attack event is sent from a state that has
            // already been left.
            _owner.ChangeState(Constants.ObjectState.CommonAttackDelay);
            return;
        }

        if (_isUp)
        {
            if (_curTick > 0)
                _curTick -= Time.deltaTime;

            if (_curTick <= 0)
            {
                // Each expired tick restarts the interval and sends exactly one Attack event to
                // the owner.
                _curTick = _tick;
                _owner.OnMessage(_owner, new AnimationEvent(_owner._AnimationController._CurrentClipName, AnimationEventType.Attack));
            }
        }
    }

    /// <summary>
    /// Clears the per-visit values, so the next entry waits for a fresh delay, starts lowered and
    /// records a new first count.
    /// </summary>
    public override void Leave()
    {
        base.Leave();
        _state = State.Ready;
        _isUp = false;
        _firstAttackCount = -1;

        _attackStartDelay = 0;
    }
                 
    /// <summary>
    /// StartAni raises the trap, and Attack applies every owner buff around each child trap; every
    /// path returns true, whether or not the event matched a case.
    /// </summary>
    public override bool OnMessage(object sender, BaseEvent evt)
    {
        CommonEventType eventType = evt._commonEventType;

        switch (eventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent animationEvt = evt as AnimationEvent;
                    switch (animationEvt._AniEventType)
                    {
                        case AnimationEventType.StartAni:
                            _isUp = true;
                            break;
                        case AnimationEventType.Attack:
                            {
                                // The list returned by CloneBuffList is the one registered with
                                // SetSendBuffEvents and iterated below; _owner._BuffEvents itself
                                // is not walked.
                                System.Collections.Generic.List<BuffEvent> buffEvents = GameUtil.CloneBuffList(_owner._BuffEvents);
                                _owner.SetSendBuffEvents(buffEvents);

                                int count = 0;
                                foreach (BuffEvent ev in buffEvents)
                                {
                                    // Targets for one buff are collected across all child traps
                                    // into this list.
                                    List<ObjectBase> objList = new List<ObjectBase>();
                                    foreach (GameObject childTrap in _owner._ChildTraps)
                                    {
                                        // Each search is centred on the child trap's X and Z at
                                        // the owner's height, uses the buff's scope as its range,
                                        // and looks among the owner's hostile force group.
                                        List<Actor> actors = SingletonGameObjectBase<ObjectManager>.Instance.FindActorListPoint(new Vector3(childTrap.transform.position.x, _owner.transform.position.y, childTrap.transform.position.z), ev._BuffScope, _owner._HostileForceGroup);

                                        CircleBuffRangeView rv = new CircleBuffRangeView();
                                        rv._Range = ev._BuffScope;
                                        // Each channel is drawn between 1 and 255 and divided by
                                        // 255, giving a random tint with every component above
                                        // zero.
                                        rv._Color = new Color(UnityEngine.Random.Range(1f, 255f) / 255.0f, UnityEngine.Random.Range(1f, 255f) / 255.0f, UnityEngine.Random.Range(1f, 255f) / 255.0f);
                                        rv._Point = new Vector3(childTrap.transform.position.x, _owner.transform.position.y, childTrap.transform.position.z);

                                        SingletonGameObjectBase<RangeViewManager>.Instance.AddRangeView(rv);

                                        foreach (Actor actor in actors)
                                        {
                                            // An actor inside the range of two child traps is
                                            // added only once, so it gets this buff once per
                                            // Attack event rather than once per trap.
                                            if (objList.Contains(actor) == false)
                                            {
                                                objList.Add(actor);
                                            }
                                        }                                        
                                    }

                                    SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvent(objList, ev);

                                    // Trap mission progress is reported only in field scenes, and
                                    // only when the hero's actor root is among the targets.
                                    if (objList.Count > 0 && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field)
                                    {
                                        if (objList.Contains(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot) == true)
                                        {
                                            SingletonGameObjectBase<FieldPlayManager>.Instance._FieldMissionManager.OnMissionMessage(FieldMissionType.Trap);
                                        }
                                    }

                                    if (Buff.IsDamageBuff(ev._BuffCode) == true)
                                    {
                                        // Overwritten for each damage buff, so with several damage
                                        // buffs count ends as the target total of the last one;
                                        // non-damage buffs leave it unchanged.
                                        count = objList.Count;
                                    }
                                }

                                // Only the first Attack of a visit sets the value; later Attacks
                                // leave it alone until Leave resets it to -1.
                                if (_firstAttackCount == -1)
                                {
                                    _firstAttackCount = count;
                                }

                                return true;
                            }
                    }
                }
                break;
        }
        return true;
    }

    void ReturnLand()
    {
        _isUp = false;
        if (_owner._AnimationController._CurClip.time < _returnTime)
            _owner._AnimationController._CurClip.time = _returnTime;
    }
}

public class LeafTrapAttackDelayState : LeafTrapBaseState
{    
    protected float _attackDelay = 0;

    public LeafTrapAttackDelayState(ObjectBase owner) : base(owner)
    { 
    }

    public override void Enter() 
    {
        int skill1 = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "trap_skill1_code");
        _attackDelay = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skill1, "delay");

        _owner._AnimationController.Play("idle", WrapMode.Loop);
    }

    public override void Update()
    {
        if (_attackDelay >= 0)
            _attackDelay -= Time.deltaTime;

        if (_attackDelay < 0)
        {
            if (_owner._TargetObject == null || _owner._ThreatLevelList.GetOrderLevel(_owner._TargetObject._UniqueCode) > 1)
            {
                _owner.ChangeState(Constants.ObjectState.CommonIdle);                
            }
            else
            {
                _owner.ChangeState(Constants.ObjectState.CommonAttack);                
            }
        }
    }

    public override void Leave() 
    { 
        _attackDelay = 0;
    }
}

public class LeafTrapEndGameState : LeafTrapBaseState
{
    public LeafTrapEndGameState(ObjectBase owner)
        : base(owner)
    { }

    public override void Enter()
    {
        _owner._AnimationController.Play("idle", WrapMode.Loop);
    }
}
