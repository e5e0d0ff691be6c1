/*
 * Drives a volcano trap through its states. A global state forces CommonEnd once the stage
 * completes, and a start state idles until SettingTarget finds a target. A before-attack state
 * waits a random delay while the owner is attackable. An attack state fires, applies body buffs on
 * the Attack animation event and launches a falling stone at the target. An after-attack state
 * waits out the skill cooldown before calling AfterAttack. Each stone is a projectile with its own
 * state machine: indicator, fall, a wait while it blocks navigation, then end. Timings and buffs
 * come from the owner's trap_skill1_code and trap_skill2_code rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class VolcanoKaiusBaseState : State<object>
{
    protected VolcanoLoop_Kaius _owner = null;

    public VolcanoKaiusBaseState(ObjectBase owner)
    {
        // Null when the owner passed in is not a VolcanoLoop_Kaius, because of the as-cast.
        _owner = owner as VolcanoLoop_Kaius;
    }
}

public class VolcanoKaiusGlobalState : VolcanoKaiusBaseState
{
    public VolcanoKaiusGlobalState(ObjectBase owner) : base(owner)
    {

    }

    public override void Update()
    {
        // The key check stops CommonEnd from being re-entered on every frame after the stage ends.
        if(_owner.IsStageComplete() && _owner._StateMachine._CurrentKey != Constants.ObjectState.CommonEnd)
        {
            _owner.ChangeState(Constants.ObjectState.CommonEnd);
        }
    }
}

public class VolcanoKaiusStartState : VolcanoKaiusBaseState
{
    public VolcanoKaiusStartState(ObjectBase owner) : base(owner)
    {

    }

    public override void Enter()
    {
        _owner._AnimationController.Play("idle", WrapMode.Loop);
    }

    public override void Update()
    {
        // Stays in the idle loop, checking every frame, until a target is chosen; in party play
        // SettingTarget only succeeds on the network master.
        if(_owner.SettingTarget())
        {
            _owner.ChangeState(Constants.ObjectState.CommonAttackDelay);
        }
    }
}

public class VolcanoKaiusBeforeAttackState : VolcanoKaiusBaseState
{
    protected float _remainTime = 0f;

    /// <summary>
    /// Copy of the owner taken in Enter; until Enter runs it is null and Update does nothing.
    /// </summary>
    VolcanoLoop_Kaius _volcano;

    /// <summary>
    /// Below zero means not yet rolled; once rolled, the delay stays fixed for this state instance.
    /// </summary>
    protected float _attackDelay = -1f;

    public VolcanoKaiusBeforeAttackState(ObjectBase owner) : base(owner)
    {

    }

    public override void SetActionValue(params object[] args)
    {
        if (args[0] is float)
        {
            _remainTime = (float)args[0];
        }
    }

    public override void Enter()
    {
        _volcano = _owner;
        _owner._AnimationController.Play("ready", WrapMode.Loop);

        if (_attackDelay < 0f)
        {
            // Random between 0.5 and the skill's "delay" value, e.g. a delay of 3 gives a pause
            // from 0.5 to 3 seconds, reused on every later entry.
            _attackDelay = Random.Range(
            0.5f,
            (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(
            (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "trap_skill1_code"), "delay"));
        }

        // A positive value from SetActionValue resumes a partial wait instead of starting a full
        // one.
        if (_remainTime <= 0f)
        {
            _remainTime = _attackDelay;
        }
    }


    public override void Update()
    {
        // The countdown pauses while the owner is not attackable, so that time does not count
        // toward the delay.
        if (_volcano != null && _volcano._attackable == true)
        {
            _remainTime -= Time.deltaTime;
            if (_remainTime <= 0f)
            {
                _owner.ChangeState(Constants.ObjectState.CommonAttack);
            }
        }
    }
}

public class VolcanoKaiusAttackState : VolcanoKaiusBaseState
{
    /// <summary>
    /// Buffs from trap_skill1_code, distributed through the object manager when the Attack event
    /// fires.
    /// </summary>
    protected System.Collections.Generic.List<BuffEvent> _bodyBuffEvents = null;
    /// <summary>
    /// Buffs from trap_skill2_code, carried by each falling stone projectile.
    /// </summary>
    protected System.Collections.Generic.List<BuffEvent> _stoneBuffEvents = null;
    /// <summary>
    /// Shot effect on the trap, removed 0.5 seconds after entry or on Leave, whichever comes first.
    /// </summary>
    protected SimpleEffect _effect = null;

    protected float _remainTime = 0f;
    protected float _effectTime = 0f;

    public VolcanoKaiusAttackState(ObjectBase owner) : base(owner)
    {

    }

    public override void SetActionValue(params object[] args)
    {
        if (args[0] is float)
        {
            _remainTime = (float)args[0];
        }
    }

    public override void Enter()
    {
        // PreAttack runs before any lookup or animation of this entry.
        _owner.PreAttack();

        if (_bodyBuffEvents == null)
        {
            _bodyBuffEvents = GameUtil.GetBuffs(
                (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "trap_skill1_code"),
                _owner);
        }

        if(_stoneBuffEvents == null)
        {
            _stoneBuffEvents = GameUtil.GetBuffs(
                (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "trap_skill2_code"),
                _owner);
        }
        

        _owner._AnimationController.Play("shoot", WrapMode.Once);

        _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
            _owner.GetEffectPathKey("shoot"),
            "AssetBundleCacheAutoDelete",
            _owner.transform);
        
        // Resuming seeks so that _remainTime of the clip is left, e.g. 1 s left of a 3 s clip
        // starts at 2 s.
        if (_remainTime > 0f)
        {
            _owner._AnimationController.SetCureentClipTime(_owner._AnimationController._CurClip.length - _remainTime);
        }

        _effectTime = 0.5f;

        SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(457200, 1f, false, OBTARIX.Audio.MagnifyType.None);
    }

    public override void Update()
    {
        // Once the timer runs out the effect is deleted and cleared, so later frames skip this
        // block.
        if(_effect != null)
        {
            _effectTime -= Time.deltaTime;
            if(_effectTime <= 0f)
            {
                SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
                _effect = null;
            }
        }
        

        // When the one-shot shoot clip ends, the trap goes to CommonIdle.
        if (_owner._AnimationController._IsPlaying == false)
        {
            _owner.ChangeState(Constants.ObjectState.CommonIdle);
        }
    }

    public override void Leave()
    {
        _remainTime = 0f;
        _owner._AnimationController.Stop();

        // Removes the shot effect if the 0.5 second timer had not yet done so.
        if(_effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
            _effect = null;
        }
    }

    public override bool OnMessage(object sender, BaseEvent evt)
    {
        bool checkReturn = false;
        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent aniEvt = evt as AnimationEvent;
                    switch (aniEvt._AniEventType)
                    {
                        case AnimationEventType.Attack:
                            {
                                // The cached list is cloned, and only the clone is passed to
                                // SetSendBuffEvents and distributed.
                                List<BuffEvent> clone = GameUtil.CloneBuffList(_bodyBuffEvents);

                                _owner.SetSendBuffEvents(clone);

                                List<ObjectBase> distBinders = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(
                                    clone);

                                // In field scenes, a hit that reaches the hero's actor root sends
                                // a Trap mission message.
                                if (distBinders.Count > 0 && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field &&
                                    distBinders.Contains(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot))
                                {
                                    SingletonGameObjectBase<FieldPlayManager>.Instance._FieldMissionManager.OnMissionMessage(FieldMissionType.Trap);
                                }
                                
                                // A stone is launched only at a living target. The position is
                                // captured now, so the stone lands where the target stood at this
                                // moment even if it moves.
                                if (_owner._TargetObject != null && _owner._TargetObject._IsDie == false)
                                {
                                    Vector3 targetPos = _owner._TargetObject.transform.position;

                                    int indicatorKey = _owner.GetEffectPathKey("indicator");
                                    int fallingKey = _owner.GetEffectPathKey("falling");
                                    Proj.EffectProjectileInfo projInfo = GameUtil.GetDefaultEffectProjectileInfo(_owner, _stoneBuffEvents);
                                    // The stone's own machine: CommonStart shows the indicator for
                                    // the trap_skill2_code "delay", CommonMove drops the rock, and
                                    // CommonEnd finishes the projectile.
                                    StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();

                                    stateMachine.SetGlobalState(new EffectProjectileGlobalState());
                                    stateMachine.AddState(Constants.ObjectState.CommonStart,
                                        new VolcanoDelayState(targetPos, indicatorKey, 
                                        (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(
                                            (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "trap_skill2_code"), "delay")));
                                    stateMachine.AddState(Constants.ObjectState.CommonMove,
                                        new VolcanoFallingState(targetPos, fallingKey));
                                    stateMachine.AddState(Constants.ObjectState.CommonEnd, new EffectProjectileFinishState());

                                    // Created at the trap with no path key or bundle, then moved
                                    // under the ObjectManager's object and placed at the captured
                                    // target position.
                                    Projectile proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(
                                        0,
                                        null,
                                        _owner.transform.position,
                                        projInfo,
                                        stateMachine,
                                        _owner.transform);

                                    proj.transform.parent = SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform;
                                    proj.transform.position = targetPos;

                                }

                                // Only the Attack animation event is marked handled; other
                                // messages go to the base state.
                                checkReturn = true;
                            }
                            break;
                    }
                }
                break;
        }

        if (checkReturn)
        {
            return checkReturn;
        }

        return base.OnMessage(sender, evt);
    }

    /// <summary>
    /// Shows the indicator effect and counts _delay down in place; a new instance is built for
    /// every stone.
    /// </summary>
    public class VolcanoDelayState : BaseProjectileState
    {
        protected Vector3 _targetPosition;
        protected int _pathKey;
        protected float _delay;

        protected SimpleEffect _effect = null;

        public VolcanoDelayState(Vector3 targetPosition, int pathKey, float delay)
        {
            _targetPosition = targetPosition;
            _pathKey = pathKey;
            _delay = delay;
        }

        /// <summary>
        /// With this constructor the key and delay keep their defaults of 0, so Update switches to
        /// CommonMove on its first frame.
        /// </summary>
        public VolcanoDelayState(Projectile owner) : base(owner)
        {

        }

        public override void Enter()
        {
            _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_pathKey,
                "AssetBundleCacheAutoDelete",
                _owner.transform);
        }

        public override void Update()
        {
            // E.g. a delay of 1.5 at 60 frames per second switches after about 90 frames.
            _delay -= Time.deltaTime;

            if (_delay <= 0f)
            {
                _owner.ChangeState(Constants.ObjectState.CommonMove);
            }
        }

        public override void Leave()
        {
            if (_effect != null)
            {
                SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
                _effect = null;
            }
        }
    }

    public class VolcanoFallingState : BaseProjectileState
    {
        protected enum State
        {
            Falling,
            Wait,
        }

        protected Vector3 _targetPosition;
        protected int _pathKey;

        protected SimpleEffect _effect = null;
        protected Animation _stoneAnimation = null;
        /// <summary>
        /// Set up disabled in Enter and enabled only after the fall animation ends, so agents can
        /// pass through until the rock lands.
        /// </summary>
        protected NavMeshObstacle _stoneObstacle = null;

        protected State _state = State.Falling;

        public VolcanoFallingState(Vector3 targetPosition, int pathKey)
        {
            _targetPosition = targetPosition;
            _pathKey = pathKey;
        }

        public VolcanoFallingState(Projectile owner) : base(owner)
        {

        }

        public override void Enter()
        {
            _state = State.Falling;
            _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_pathKey,
                "AssetBundleCacheAutoDelete",
                _owner.transform);
            _effect.SetOwner(_owner);

            // Everything in this block needs an Animation on the effect; without one, the rock
            // goes straight to Wait on the first update and no obstacle is made.
            _stoneAnimation = _effect.GetComponent<Animation>();
            if(_stoneAnimation != null)
            {
                _stoneAnimation["kaius_atk08_volcano_rock_falling_le"].wrapMode = WrapMode.Once;
                _stoneAnimation.Play("kaius_atk08_volcano_rock_falling_le");

                _stoneObstacle = _stoneAnimation.gameObject.GetComponent<NavMeshObstacle>();
                if (_stoneObstacle == null)
                {
                    _stoneObstacle = _stoneAnimation.gameObject.AddComponent<NavMeshObstacle>();
                }
                _stoneObstacle.radius = 0.006f;
                _stoneObstacle.height = 0.005f;
                _stoneObstacle.carving = false;
                _stoneObstacle.enabled = false;
            }

            SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(457201, 1f, false, OBTARIX.Audio.MagnifyType.None);
        }

        public bool IsStageComplete()
        {
            MapControllerBase ctrl = MapControllerBase.GetStageController();
            if (ctrl == null)
            {
                return false;
            }
            return (ctrl._StageState == Constants.StageState.Complete);
        }

        public override void Update()
        {
            // Stage completion ends the stone at once; the key check avoids re-entering CommonEnd
            // every frame.
            if(IsStageComplete() == true)
            {
                if (_owner._StateMachine._CurrentKey != Constants.ObjectState.CommonEnd)
                {
                    _owner.ChangeState(Constants.ObjectState.CommonEnd);
                }
                return;
            }

            switch (_state)
            {
                case State.Falling:
                    UpdateFalling();
                    break;
                case State.Wait:
                    UpdateWait();
                    break;
            }
        }

        protected void UpdateFalling()
        {
            // A missing or finished fall animation both lead to Wait, which switches the rock to
            // its looping idle clip and turns the obstacle on.
            if(_stoneAnimation == null || _stoneAnimation.isPlaying == false)
            {
                _state = State.Wait;
                if (_stoneAnimation != null)
                {
                    _stoneAnimation["kaius_atk08_volcano_rock_idle"].wrapMode = WrapMode.Loop;
                    _stoneAnimation.Play("kaius_atk08_volcano_rock_idle");
                }
                if (_stoneObstacle != null)
                {
                    _stoneObstacle.enabled = true;
                }
            }
        }

        protected void UpdateWait()
        {
            // Wait spends the projectile's _LifeValue as seconds, e.g. a life of 2 ends the stone
            // about 2 seconds after landing.
            _owner._LifeValue -= Time.deltaTime;
            if(_owner._LifeValue <= 0f)
            {
                _owner.ChangeState(Constants.ObjectState.CommonEnd);
            }
        }

        public override void Leave()
        {
            if (_effect != null)
            {
                SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
                _effect = null;
            }
        }
    }
}

public class VolcanoKaiusAfterAttackState : VolcanoKaiusBaseState
{
    protected float _remainTime = 0f;
    /// <summary>
    /// Below zero until first loaded; after that the cooldown stays fixed for this instance.
    /// </summary>
    protected float _attackDelay = -1f;

    public VolcanoKaiusAfterAttackState(ObjectBase owner) : base(owner)
    {

    }

    public override void SetActionValue(params object[] args)
    {
        if (args[0] is float)
        {
            _remainTime = (float)args[0];
        }
    }

    public override void Enter()
    {
        // PreAfterAttack runs first on each entry.
        _owner.PreAfterAttack();

        _owner._AnimationController.Play("idle", WrapMode.Loop);

        if (_attackDelay < 0f)
        {
            // The "cooltime" value of the trap_skill1_code skill is read as an int, so the
            // cooldown is whole seconds.
            _attackDelay = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(
            (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(
                _owner._ObjectCode, "trap_skill1_code"), "cooltime");
        }

        if (_remainTime <= 0f)
        {
            _remainTime = _attackDelay;
        }
    }

    public override void Update()
    {
        // Once the time runs out, AfterAttack is called on every frame the state stays active,
        // because this state makes no state change itself.
        _remainTime -= Time.deltaTime;
        if (_remainTime <= 0f)
        {
            _owner.AfterAttack();
        }
    }
}

public class VolcanoKaiusEndGameState : VolcanoKaiusBaseState
{
    public VolcanoKaiusEndGameState(ObjectBase owner) : base(owner)
    {

    }

    public override void Enter()
    {
        _owner._AnimationController.Play("idle", WrapMode.Loop);

        // Deletes the owner's smoke effect only if one exists.
        if (_owner._SmokeEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_owner._SmokeEffect.GetHashCode());
        }
    }
}

public class VolcanoKaiusReadyOrderState : VolcanoKaiusBaseState
{
    public VolcanoKaiusReadyOrderState(ObjectBase owner) : base(owner)
    {

    }

    public override void Enter()
    {
        _owner._AnimationController.Play("idle", WrapMode.Loop);
    }

    public override void Update()
    {
        // Only a solo game or the network master in party play moves on; other party members keep
        // idling here.
        bool toIdle = false;

        if (SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
        {
            if (SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster)
            {
                toIdle = true;
            }
        }
        else
        {
            toIdle = true;
        }

        if (toIdle)
        {
            // An owner whose attacks have ended goes to CommonIdle, otherwise back to CommonStart
            // to look for a target.
            if (_owner._IsEndAttack)
            {
                _owner.ChangeState(Constants.ObjectState.CommonIdle);
            }
            else
            {
                _owner.ChangeState(Constants.ObjectState.CommonStart);
            }
        }
    }
}
