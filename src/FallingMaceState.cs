/*
 * State classes that drive the mace traps through idle, attack delay, attack and end, in two
 * families. The plain states run locally and act through the owner's virtual hooks, so
 * FallingMaceLoop reuses them with different behaviour. The Obdenia states serve party play:
 * IsPlayByOrder decides whether this client drives the trap itself or parks in CommonReadyOrder
 * until that changes. The delay and attack states accept a float remaining time through
 * SetActionValue, so a trap can resume mid-phase. The attack state applies buffs when its
 * animation raises the Attack event, then raises the navmesh wall.
 */
using UnityEngine;
using System.Collections.Generic;
using Constants;
using State_Type = State<object>;

public class FallingMaceBaseState : State_Type {
    protected FallingMace _owner = null;

    public FallingMaceBaseState(ObjectBase owner) {
        // The owner must be a FallingMace or a subclass, because `as` yields null otherwise and
        // the states use _owner directly.
        _owner = owner as FallingMace;
    }
}

public class FallingMaceGlobalState : FallingMaceBaseState {
    public FallingMaceGlobalState(ObjectBase owner) : base(owner) { }

    public override void Update() {
        // Forces CommonEnd once the stage is complete; the key check stops it from re-entering End
        // every frame.
        if (_owner.IsStageComplete() && _owner._StateMachine._CurrentKey != ObjectState.CommonEnd) {
            _owner.ChangeState(ObjectState.CommonEnd);
        }
    }
}

public class FallingMaceIdleState : FallingMaceBaseState {
    public FallingMaceIdleState(ObjectBase owner) : base(owner) { }

    public override void Enter() {
        // Arms the trigger; the trap stays here until a trigger callback latches _IsStepOn.
        _owner.AddBoxCollider();
        _owner._AnimationController.Play("idle", WrapMode.Loop);
    }

    public override void Update() {
        if (_owner._IsStepOn)
        {
            _owner.ChangeState(ObjectState.CommonAttackDelay);
        }
    }
}

public class FallingMaceLoopIdleState : FallingMaceBaseState {
    public FallingMaceLoopIdleState(ObjectBase owner) : base(owner) { }

    public override void Enter()
    {
        _owner._AnimationController.Play("idle", WrapMode.Loop);
        // Shows the button pressed and moves straight to the delay, so the looping trap never
        // waits for a step.
        _owner.StepOn();
        _owner.ChangeState(Constants.ObjectState.CommonAttackDelay);
    }
}

public class FallingMaceBeforeAttackState : FallingMaceBaseState {
    protected float _remainTime = 0f;
    protected float _attackDelay = -1f;

    public FallingMaceBeforeAttackState(ObjectBase owner) : base(owner) { }

    /// <summary>
    /// A float first argument sets the remaining time; any other type leaves the current value.
    /// </summary>
    public override void SetActionValue(params object[] args) {
        if (args[0] is float) {
            _remainTime = (float)args[0];
        }
    }

    public override void Enter() {
        _owner.StepOn();
        // The delay is read from the data table once per state instance; -1 marks it as not yet
        // loaded.
        if (_attackDelay < 0f) {
            _attackDelay = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "trap_skill1_code"), "delay");
        }
        // A positive value from SetActionValue is kept; otherwise, including after a finished
        // countdown, the full delay is used. For example, resumed with 0.4, the attack starts 0.4s
        // later.
        if (_remainTime <= 0f) {
            _remainTime = _attackDelay;
        }
        _owner.PlayStepOnSound();
    }

    public override void Update() {
        _remainTime -= Time.deltaTime;
        if (_remainTime <= 0f)
        {
            _owner.ChangeState(ObjectState.CommonAttack);
        }
    }
}

public class FallingMaceAttackState : FallingMaceBaseState {
    protected List<BuffEvent> _buffEvents = null;
    protected SimpleEffect _effect = null;

    protected float _remainTime = 0f;

    public FallingMaceAttackState(ObjectBase owner) : base(owner) { }

    public override void SetActionValue(params object[] args) {
        if (args[0] is float) {
            _remainTime = (float)args[0];
        }
    }

    public override void Enter() {
        // The buffs for the trap's skill are built once and reused for every hit.
        if (_buffEvents == null) {
            _buffEvents = GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "trap_skill1_code"), _owner);
        }
        // The animation name comes from the owner: atk_bak for the plain trap, atk_legacy for the
        // looping one.
        _owner._AnimationController.Play(_owner.GetAtkAnimationName(), WrapMode.Once);

		if (_owner._StoneAnimation != null)
		{
			_owner._StoneAnimation["trap_stone-edge_start_legacy"].wrapMode = WrapMode.Once;
			_owner._StoneAnimation.Play("trap_stone-edge_start_legacy");
		}
        if (_owner._CrackParticle != null)
        {
            _owner._CrackParticle.Play();
        }
        _effect = _owner.GetAtkEffect();

        // When resuming mid-attack, each animation is moved so that only the remaining seconds are
        // left. For example, a 0.9s clip with 0.3 left starts at 0.6, and the crack particle is
        // set to startLifetime minus 0.3.
        if (_remainTime > 0f) {
            _owner._AnimationController.SetCureentClipTime(_owner._AnimationController._CurClip.length - _remainTime);

			if (_owner._StoneAnimation != null)
			{
				_owner._StoneAnimation["trap_stone-edge_start_legacy"].time = _owner._StoneAnimation["trap_stone-edge_start_legacy"].length - _remainTime;
			}
            if (_owner._CrackParticle != null)
            {
                _owner._CrackParticle.time = _owner._CrackParticle.startLifetime - _remainTime;
            }
        }
    }

    public override void Update() {
        // The attack ends when the owner's animation stops; AfterAttack then ends the plain trap
        // or restarts the delay for the looping one.
        if (!_owner._AnimationController._IsPlaying)
        {
            _owner.AfterAttack();
        }
    }


    public override void Leave() {
        // Resetting here makes the next entry play the full animation unless a new remaining time
        // is passed.
        _remainTime = 0f;
        _owner._AnimationController.Stop();
        // 애니메이션이 stop 되면 상위 mesh가 초기화 됨(원인 파악 못함). 임시로 이펙트를 더 이상 몬스터에 붙이지 않고(pos변경 안하고) 삭제
        _owner.CreateWall();
        if (_effect != null) {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
            _effect = null;
        }
    }

    public override bool OnMessage(object sender, BaseEvent evt) {
        bool result = false;
        switch (evt._commonEventType) {
            case CommonEventType.AnimationEvent: {
                    AnimationEvent ani = evt as AnimationEvent;
                    switch (ani._AniEventType) {
                        case AnimationEventType.Attack: {
                                // Each hit passes a list from CloneBuffList, not the cached list
                                // itself, to the owner and to the distributor.
                                List<BuffEvent> buffEvents = GameUtil.CloneBuffList(_buffEvents);
                                _owner.SetSendBuffEvents(buffEvents);
                                List<ObjectBase> targets = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEvents);

                                // Trap mission progress is reported only in the field scene, and
                                // only when the hero's actor root is among the targets.
                                if (targets.Count > 0 && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field) {
                                    if (targets.Contains(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot)) {
                                        SingletonGameObjectBase<FieldPlayManager>.Instance._FieldMissionManager.OnMissionMessage(FieldMissionType.Trap);
                                    }
                                }

                                // sound
                                SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play((int)OBTARIX.Audio.SoundPath.FIELD_TRAP01_CRUSH01_SND, 1f, false, OBTARIX.Audio.MagnifyType.None);

                                _owner.CreateWall();
								// The shadow starts on the hit and is not restarted while it is
								// still playing.
								if (_owner._MaceShadow != null && !_owner._MaceShadow.isPlaying)
								{
									_owner._MaceShadow.Play();
								}

                                result = true;
                            } break;
                    }
                } break;
        }

        // Unhandled events fall through to the base state.
        if (result) return result;
        return base.OnMessage(sender, evt);
    }
}

public class FallingMaceEndGameState : FallingMaceBaseState {
    public FallingMaceEndGameState(ObjectBase owner) : base(owner) { }

    public override void Enter() {
    }
}

public class ObdeniaFallingMaceBaseState : State_Type {
    protected FallingMace _owner = null;

    public ObdeniaFallingMaceBaseState(ObjectBase owner) {
        _owner = owner as FallingMace;
    }

    /// <summary>
    /// Returns false in solo play, and false for the net master while the stage is unfinished. It
    /// returns true for other party clients, for every party client once the stage is complete, and
    /// when there is no owner in party play. True means this client does not drive the trap.
    /// </summary>
    public bool IsPlayByOrder() {
        if (!SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay) return false;
        if (_owner != null && !_owner.IsStageComplete() && SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster) return false;    // 마스터만 동작해Go
        return true;
    }
}

public class ObdeniaFallingMaceGlobalState : ObdeniaFallingMaceBaseState {
    public ObdeniaFallingMaceGlobalState(ObjectBase owner) : base(owner) { }

    public override void Update() {
        if (_owner.IsStageComplete() && _owner._StateMachine._CurrentKey != ObjectState.CommonEnd) {
            _owner.ChangeState(ObjectState.CommonEnd);
        }
    }
}

public class ObdeniaFallingMaceIdleState : ObdeniaFallingMaceBaseState {
    public ObdeniaFallingMaceIdleState(ObjectBase owner) : base(owner) { }

    public override void Enter() {
        _owner.AddBoxCollider();
        _owner._AnimationController.Play("idle", WrapMode.Loop);

        // A client that does not drive the trap leaves idle at once and waits for orders.
        if (IsPlayByOrder()) {  // 마스터만 동작해Go
            _owner.ChangeState(ObjectState.CommonReadyOrder);
        }
    }

    public override void Update() {
        // Only the driving client reacts to the step.
        if (!IsPlayByOrder()) {
            if (_owner._IsStepOn) {
                _owner.ChangeState(ObjectState.CommonAttackDelay);
            }
        }
    }
}

public class ObdeniaFallingMaceLoopIdleState : ObdeniaFallingMaceBaseState {
    public ObdeniaFallingMaceLoopIdleState(ObjectBase owner) : base(owner) { }

    public override void Enter()
    {
        _owner.StepOn();
        _owner._AnimationController.Play("idle", WrapMode.Loop);

        // Looping party trap: the driving client goes straight to the delay, and the others wait.
        if (IsPlayByOrder()) {  // 마스터만 동작해Go
            _owner.ChangeState(ObjectState.CommonReadyOrder);
        }
        else {
            _owner.ChangeState(ObjectState.CommonAttackDelay);
        }
    }
}

public class ObdeniaFallingMaceBeforeAttackState : ObdeniaFallingMaceBaseState {
    protected float _remainTime = 0f;
    protected float _attackDelay = -1f;

    public ObdeniaFallingMaceBeforeAttackState(ObjectBase owner) : base(owner) { }

    public override void SetActionValue(params object[] args) {
        if (args[0] is float) {
            _remainTime = (float)args[0];
        }
    }

    public override void Enter() {
        _owner.StepOn();
		// Replays idle and plays the lever sound directly, instead of going through the owner's
		// PlayStepOnSound hook.
		_owner._AnimationController.Play("idle", WrapMode.Loop);

        if (_attackDelay < 0f) {
            _attackDelay = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "trap_skill1_code"), "delay");
        }
        if (_remainTime <= 0f) {
            _remainTime = _attackDelay;
        }

        SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play((int)OBTARIX.Audio.SoundPath.FIELD_TRAP01_LEVER01_SND, 1f, false, OBTARIX.Audio.MagnifyType.None);
    }

    public override void Update() {
        _remainTime -= Time.deltaTime;
        // When the countdown ends, a client that no longer drives the trap waits for orders
        // instead of attacking.
        if (_remainTime <= 0f) {
            if (IsPlayByOrder()) {  // 마스터만 동작해Go
                _owner.ChangeState(ObjectState.CommonReadyOrder);
            }
            else {
                _owner.ChangeState(ObjectState.CommonAttack);
            }
        }
    }
}

public class ObdeniaFallingMaceAttackState : ObdeniaFallingMaceBaseState {
    protected List<BuffEvent> _buffEvents = null;
    protected SimpleEffect _effect = null;

    protected float _remainTime = 0f;

    public ObdeniaFallingMaceAttackState(ObjectBase owner) : base(owner) { }

    public override void SetActionValue(params object[] args) {
        if (args[0] is float) {
            _remainTime = (float)args[0];
        }
    }

    public override void Enter() {
        if (_buffEvents == null) {
            _buffEvents = GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "trap_skill1_code"), _owner);
        }
        _owner._AnimationController.Play("atk", WrapMode.Once);
        _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("effect"), "AssetBundleCacheAutoDelete", _owner.transform);
        if (_remainTime > 0f) {
            _owner._AnimationController.SetCureentClipTime(_owner._AnimationController._CurClip.length - _remainTime);
            // Resuming here moves every child Animation's default clip and every child
            // ParticleSystem, not only the stone and crack objects, so that each has the remaining
            // seconds left.
            Transform[] objs = _owner.GetComponentsInChildren<Transform>();
            for (int i = 0; i < objs.Length; ++i) {
                Animation anim = objs[i].GetComponent<Animation>();
                if (anim != null && anim.clip != null) {
                    anim[anim.clip.name].time = anim[anim.clip.name].length - _remainTime;
                }
                ParticleSystem particle = objs[i].GetComponent<ParticleSystem>();
                if (particle != null) {
                    particle.time = particle.startLifetime - _remainTime;
                }
            }
        }
    }

    public override void Update() {
        // As in the delay state, control is checked only once the animation stops.
        if (!_owner._AnimationController._IsPlaying) {
            if (IsPlayByOrder()) {  // 마스터만 동작해Go
                _owner.ChangeState(ObjectState.CommonReadyOrder);
            }
            else {
                _owner.AfterAttack();
            }
        }
    }

    public override void Leave() {
        _remainTime = 0f;
        // Unlike FallingMaceAttackState, no wall is raised on leaving; it comes only from the
        // Attack event.
        _owner._AnimationController.Stop();
        if (_effect != null) {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
            _effect = null;
        }
    }

    public override bool OnMessage(object sender, BaseEvent evt) {
        bool result = false;
        switch (evt._commonEventType) {
            case CommonEventType.AnimationEvent: {
                    AnimationEvent ani = evt as AnimationEvent;
                    switch (ani._AniEventType) {
                        case AnimationEventType.Attack: {
                                List<BuffEvent> buffEvents = GameUtil.CloneBuffList(_buffEvents);
                                _owner.SetSendBuffEvents(buffEvents);

                                List<ObjectBase> targets = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEvents);

                                if (targets.Count > 0 && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field) {
                                    if (targets.Contains(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot)) {
                                        SingletonGameObjectBase<FieldPlayManager>.Instance._FieldMissionManager.OnMissionMessage(FieldMissionType.Trap);
                                    }
                                }

                                SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play((int)OBTARIX.Audio.SoundPath.FIELD_TRAP01_CRUSH01_SND, 1f, false, OBTARIX.Audio.MagnifyType.None);

                                _owner.CreateWall();

                                result = true;
                            } break;
                    }
                } break;
        }

        if (result) return result;
        return base.OnMessage(sender, evt);
    }
}

public class ObdeniaFallingMaceEndGameState : ObdeniaFallingMaceBaseState {
    public ObdeniaFallingMaceEndGameState(ObjectBase owner) : base(owner) { }
}

public class ObdeniaFallingMaceReadyOrderState : ObdeniaFallingMaceBaseState {
    public ObdeniaFallingMaceReadyOrderState(ObjectBase owner) : base(owner) { }

    /// <summary>
    /// Holds until IsPlayByOrder turns false, for example when this client becomes net master, then
    /// restarts from CommonIdle.
    /// </summary>
    public override void Update() {
        if (!IsPlayByOrder()) {
            _owner.ChangeState(ObjectState.CommonIdle);
        }
    }
}
