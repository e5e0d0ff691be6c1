/*
 * Runs a leaf trap whose idle, attack-delay and ready-order states check IsPlayByOrder and park
 * the trap in CommonReadyOrder instead of acting when it returns true. IsPlayByOrder returns false
 * only during a live stage on the client that PartyNetManager marks as net master, so only that
 * client targets and attacks. The attack follows the same ready, play and delay cycle as
 * LeafTrapAttackState, but with a 0.1-second tick. Once a timed Attack hits any target with a
 * damage buff, the trap lands at once by jumping the clip forward to its return point.
 */
using UnityEngine;
using System.Collections.Generic;
using Cs;

public class ObdeniaLeafTrapBaseState : State<object>
{
    protected LeafTrap _owner;
    public ObdeniaLeafTrapBaseState(ObjectBase owner)
    {
        // The owner is cast with as, so a non-LeafTrap owner leaves _owner null, and IsPlayByOrder
        // then returns true.
        _owner = owner as LeafTrap;
    }

    /// <summary>
    /// Returns false only when the owner exists, the stage is not complete and this client is net
    /// master; in every other case it returns true, and the callers move to or stay in
    /// CommonReadyOrder.
    /// </summary>
    public bool IsPlayByOrder()
    {
        //주문 상태에서는 움직이지 않아야 한다.
        if (_owner != null && !_owner.IsStageComplete() && SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster)
        {
            return false;
        }

        return true;
    }
}

public class ObdeniaLeafTrapGlobalState : ObdeniaLeafTrapBaseState
{
    public ObdeniaLeafTrapGlobalState(ObjectBase owner) : base(owner)
    {
    }

    public override void Update()
    {
        // Checking the current key keeps CommonEnd from being re-entered on every update after the
        // stage completes.
        if (_owner.IsStageComplete() == true && _owner._StateMachine._CurrentKey != Constants.ObjectState.CommonEnd)
            _owner.ChangeState(Constants.ObjectState.CommonEnd);
    }
}

public class ObdeniaLeafTrapIdleState : ObdeniaLeafTrapBaseState
{
    public ObdeniaLeafTrapIdleState(ObjectBase owner) : base(owner)
    { 
    }
    
    public override void Update()
    {
        if (IsPlayByOrder())
        {
            _owner.ChangeState(Constants.ObjectState.CommonReadyOrder);
        }
        else
        {
            if (_owner.SettingTarget() == true)
                _owner.ChangeState(Constants.ObjectState.CommonAttack, true, _owner._AttackStartDelay);
        }        
    }
}

public class ObdeniaLeafTrapAttackState : ObdeniaLeafTrapBaseState
{
    public enum State { Ready, Play }

    /// <summary>
    /// Ready while the start delay counts down, Play once the attack clip has started; Enter and
    /// Leave both reset it to Ready.
    /// </summary>
    protected ObdeniaLeafTrapAttackState.State _state = ObdeniaLeafTrapAttackState.State.Ready;

    protected float _returnTime = 0f;
    protected float _curTick = 0f;
    /// <summary>
    /// Five times faster than LeafTrapAttackState: a lift that lasts 0.35 seconds sends Attack
    /// events at about 0.1, 0.2 and 0.3 seconds, unless a damaging hit lands the trap first.
    /// </summary>
    protected float _tick = 0.1f;
    /// <summary>
    /// Raised flag, set by StartAni and cleared by the return point or by ReturnLand after a
    /// damaging hit.
    /// </summary>
    protected bool _isUp = false;

    protected float _attackStartDelay = 0;

    /// <summary>
    /// -1 until the first Attack of this visit, then the number of targets hit by the last damage
    /// buff of that Attack; StartAni reads it to decide whether to lift.
    /// </summary>
    protected int _firstAttackCount = -1;

    public ObdeniaLeafTrapAttackState(ObjectBase owner) : base(owner)
    { 
    }

    /// <summary>
    /// Keeps the first argument only when it is a boxed float; the array must hold at least one
    /// element.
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
        // The delay only counts down while positive, so a delay of 0 or less starts the clip on
        // the first Ready update.
        if (_attackStartDelay > 0)
            _attackStartDelay -= Time.deltaTime;

        if (_attackStartDelay <= 0)
        {
            _state = State.Play;
            // This Play call has no extra float argument, but the result is still scaled by 0.82,
            // so a return of 2.0 gives a return point of 1.64.
            _returnTime = _owner._AnimationController.Play("atk01", WrapMode.Once) * 0.82f;
            _owner._ObjectAudioController.PlaySound(454400);
            // The tick restarts full, so the first timed Attack comes one _tick after the lift
            // begins.
            _curTick = _tick;
            SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey("effect"), "AssetBundleCacheAutoDelete", _owner.transform);
        }
    }

    protected void UpdatePlay()
    {
        // Past the return point the trap counts as lowered, and no more timed Attack events are
        // sent.
        if (_owner._AnimationController._CurClip.time > _returnTime)
            _isUp = false;

        //공격 모션이 끝남
        if (!_owner._AnimationController._IsPlaying)
        {
            // Returns at once, so no timed Attack is sent after the switch to the delay state.
            _owner.ChangeState(Constants.ObjectState.CommonAttackDelay);
            return;
        }

        if (_isUp)
        {
            if (_curTick > 0)
                _curTick -= Time.deltaTime;

            if (_curTick <= 0)
            {
                _curTick = _tick;
                _owner.OnMessage(_owner, new AnimationEvent(_owner._AnimationController._CurrentClipName, AnimationEventType.Attack));
            }
        }
    }

    /// <summary>
    /// Clears the per-visit values, so the next visit starts lowered, with no start delay unless
    /// one is passed again, and with a fresh first count.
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
    /// StartAni either lifts the trap or lands it straight away, and Attack applies every owner
    /// buff around each child trap and may land a lifted trap; every path returns true.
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
                            // Lifting is skipped only when an earlier Attack in this visit already
                            // hit at least one target with a damage buff; a first count of 0 or -1
                            // lifts the trap.
                            if (_firstAttackCount > 0)
                            {
                                //처음 한번은 띄운채로 공격한다.
                                ReturnLand();                            
                            }
                            else
                            {
                                _isUp = true;
                            }

                            break;

                        case AnimationEventType.Attack:
                            {
                                // The cloned list is registered with SetSendBuffEvents and
                                // iterated in place of _owner._BuffEvents.
                                System.Collections.Generic.List<BuffEvent> buffEvents = GameUtil.CloneBuffList(_owner._BuffEvents);
                                _owner.SetSendBuffEvents(buffEvents);

                                int count = 0;
                                foreach (BuffEvent ev in buffEvents)
                                {
                                    List<ObjectBase> objList = new List<ObjectBase>();
                                    foreach (GameObject childTrap in _owner._ChildTraps)
                                    {
                                        // The search centre takes the child trap's X and Z at the
                                        // owner's height, and its range is the buff's scope.
                                        List<Actor> actors = SingletonGameObjectBase<ObjectManager>.Instance.FindActorListPoint(new Vector3(childTrap.transform.position.x, _owner.transform.position.y, childTrap.transform.position.z), ev._BuffScope, _owner._HostileForceGroup);

                                        CircleBuffRangeView rv = new CircleBuffRangeView();
                                        rv._Range = ev._BuffScope;
                                        rv._Color = new Color(UnityEngine.Random.Range(1f, 255f) / 255.0f, UnityEngine.Random.Range(1f, 255f) / 255.0f, UnityEngine.Random.Range(1f, 255f) / 255.0f);
                                        rv._Point = new Vector3(childTrap.transform.position.x, _owner.transform.position.y, childTrap.transform.position.z);

                                        SingletonGameObjectBase<RangeViewManager>.Instance.AddRangeView(rv);

                                        foreach (Actor actor in actors)
                                        {
                                            // An actor covered by two child traps is added once,
                                            // so it receives this buff once per Attack event.
                                            if (objList.Contains(actor) == false)
                                            {
                                                objList.Add(actor);
                                            }
                                        }                                        
                                    }

                                    SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvent(objList, ev);

                                    // Mission progress is sent only in field scenes, and only when
                                    // the hero's actor root was among the targets.
                                    if (objList.Count > 0 && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field)
                                    {
                                        if (objList.Contains(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot) == true)
                                        {
                                            SingletonGameObjectBase<FieldPlayManager>.Instance._FieldMissionManager.OnMissionMessage(FieldMissionType.Trap);
                                        }
                                    }

                                    if (Buff.IsDamageBuff(ev._BuffCode) == true)
                                    {
                                        // Overwritten for each damage buff, so count ends as the
                                        // target total of the last damage buff in the list.
                                        count = objList.Count;
                                    }
                                }

                                if (_firstAttackCount == -1)
                                {
                                    _firstAttackCount = count;
                                }

                                // A lifted trap lands as soon as one Attack hits any target with a
                                // damage buff; with no hits it stays up until the clip passes
                                // _returnTime.
                                if (_isUp && count > 0)
                                    ReturnLand();

                                return true;
                            }
                    }
                }
                break;
        }
        return true;
    }

    /// <summary>
    /// Ends the lift and moves the clip time forward to the return point when the clip is still
    /// before it; a clip already past it is left alone, so time never moves backward.
    /// </summary>
    void ReturnLand()
    {
        _isUp = false;
        if (_owner._AnimationController._CurClip.time < _returnTime)
            _owner._AnimationController._CurClip.time = _returnTime;
    }
}

public class ObdeniaLeafTrapAttackDelayState : ObdeniaLeafTrapBaseState
{    
    protected float _attackDelay = 0;

    public ObdeniaLeafTrapAttackDelayState(ObjectBase owner) : base(owner)
    { 
    }

    public override void Enter() 
    {
        int skill1 = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "trap_skill1_code");
        // Reads the first trap skill code from the object's row, then reads the delay from that
        // skill's row.
        _attackDelay = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skill1, "delay");

        _owner._AnimationController.Play("idle", WrapMode.Loop);
    }

    public override void Update()
    {
        // The check is >= 0, so even a table delay of 0 takes one update to drop below zero: with
        // 0.5 seconds and 0.1-second frames the switch comes on about the sixth update.
        if (_attackDelay >= 0)
            _attackDelay -= Time.deltaTime;

        if (_attackDelay < 0)
        {
            //주문 상태에서는 움직이지 않아야 한다.
            if (IsPlayByOrder())
            {
                // While it waits for orders, the trap goes to ready order before any target check.
                _owner.ChangeState(Constants.ObjectState.CommonReadyOrder);
            }
            //몬스터의 현재 대상이 비어있는 경우 또는 공격 리스트 중에 1번 째에 해당 몬스터가 없는 경우 대기 상태로 전환
            else if (_owner._TargetObject == null || _owner._ThreatLevelList.GetOrderLevel(_owner._TargetObject._UniqueCode) > 1)
            {
                _owner.ChangeState(Constants.ObjectState.CommonIdle);                
            }
            else
            {
                // No start delay is passed here, and Leave has already reset it to 0, so the
                // attack clip starts on the first Ready update.
                _owner.ChangeState(Constants.ObjectState.CommonAttack);                
            }
        }
    }

    public override void Leave() 
    { 
        // The delay is read again from the table on every Enter, so clearing it here only affects
        // the time between visits.
        _attackDelay = 0;
    }
}

public class ObdeniaLeafTrapEndGameState : ObdeniaLeafTrapBaseState
{
    public ObdeniaLeafTrapEndGameState(ObjectBase owner) : base(owner)
    { 
    }

    public override void Enter()
    {
        _owner._AnimationController.Play("idle", WrapMode.Loop);
    }
}

//주문 대기
public class ObdeniaLeafTrapReadyOrderState : ObdeniaLeafTrapBaseState
{
    public ObdeniaLeafTrapReadyOrderState(ObjectBase owner) : base(owner)
    {
    }
    
    /// <summary>
    /// Loops the idle clip while the trap waits.
    /// </summary>
    public override void Enter()
    {
        _owner._AnimationController.Play("idle", WrapMode.Loop);
    }

    public override void Update()
    {
        // Once IsPlayByOrder returns false, the trap goes back to CommonIdle, which looks for a
        // target again.
        if (!IsPlayByOrder())
        {
            _owner.ChangeState(Constants.ObjectState.CommonIdle);
        }
    }

}
