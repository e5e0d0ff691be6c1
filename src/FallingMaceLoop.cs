/*
 * A self-repeating mace trap that skips the step-on wait and cycles between attack delay and
 * attack. Until the object finishes creation, ChangeState only records the requested state and
 * runs a background clock over two TimeSet phases built in InitActorParameter. Once creation is
 * complete, the next state change enters whichever phase the clock reached and passes its
 * remaining seconds, so the states resume partway; the clock and its table are then dropped.
 * InitStateMachine also reserves CommonIdle, which Update replays once the field finishes loading.
 * Party clients that are not net master bypass all of this and use the base ChangeState.
 */
using UnityEngine;
using System.Collections.Generic;
using Constants;

public class FallingMaceLoop : FallingMace {
    #region Loop
    /// <summary>
    /// One phase of the background cycle: its length, the time left, and the phase that follows.
    /// </summary>
    protected class TimeSet {
        public float _TotalTime;
        public float _RemainTime;
        public ObjectState _State = ObjectState.None;
        public ObjectState _NextState = ObjectState.None;
    }

    protected bool _isTimeUpdate = false;
    protected TimeSet _curTimeSet = null;
    /// <summary>
    /// Keyed by each phase's own state; it is cleared when the clock hands over to the real state
    /// machine, so it is used only once per object.
    /// </summary>
    protected Dictionary<ObjectState, TimeSet> _timeSet = new Dictionary<ObjectState, TimeSet>();

    /// <summary>
    /// State to replay once FieldPlayManager reports loading complete; None means nothing is
    /// pending.
    /// </summary>
    protected ObjectState _reserveState = ObjectState.None;
    #endregion

    public override void InitActorParameter()
    {
        base.InitActorParameter();

		#region Loop
		TimeSet ts = new TimeSet();
		// The delay length comes from the data table: the object's trap_skill1_code value gives a
		// skill code, and that skill's delay column is the phase length. The delay is followed by
		// the attack.
		ts._TotalTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "trap_skill1_code"), "delay");
		ts._RemainTime = 0f;
		ts._State = ObjectState.CommonAttackDelay;
		ts._NextState = ObjectState.CommonAttack;
		_timeSet.Add(ObjectState.CommonAttackDelay, ts);

		ts = new TimeSet();
		// The attack phase lasts a fixed 0.9 seconds and loops back to the delay.
		ts._TotalTime = 0.9f;
		ts._RemainTime = 0f;
		ts._State = ObjectState.CommonAttack;
		ts._NextState = ObjectState.CommonAttackDelay;
		_timeSet.Add(ObjectState.CommonAttack, ts);
		#endregion
	}

    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();

        _StoneAnimation = GameUtil.FindTransformByName(_PartsController._MeshObject.transform, "trap_stone").animation;
        _CrackParticle = GameUtil.FindTransformByName(_PartsController._MeshObject.transform, "Particle_crack").particleSystem;

        if (_Model != null)
        {
            // Includes inactive children; every renderer material that has _Color is reset to
            // opaque white.
            Renderer[] rds = _Model.GetComponentsInChildren<Renderer>(true);
            for (int i = 0; i < rds.Length; ++i)
            {
                if (rds[i].material != null && rds[i].material.HasProperty("_Color"))
                {
                    rds[i].material.SetColor("_Color", new Color(1f, 1f, 1f, 1f));
                }
            }
        }
    }

    protected override void Update()
    {
        base.Update();

        #region Loop
        if (_isTimeUpdate) {
            // At most one phase switch happens per frame, and the overshoot is dropped: if a 2s
            // delay ends at -0.05, the attack phase still starts with the full 0.9.
            _curTimeSet._RemainTime -= Time.deltaTime;
            if (_curTimeSet._RemainTime <= 0f) {
                //state change
                _curTimeSet = _timeSet[_curTimeSet._NextState];
                _curTimeSet._RemainTime = _curTimeSet._TotalTime;
            }
        }

        // Replays the reserved state once, on the first frame the field is loaded, then clears it.
        if (_reserveState != ObjectState.None) {
            if (SingletonGameObjectBase<FieldPlayManager>.Instance._FieldLoadingComplete) {
                ChangeState(_reserveState);
                _reserveState = ObjectState.None;
            }
        }
        #endregion
    }

    #region Loop
    public override void ChangeState(ObjectState stateKey, bool isProxyState = true, params object[] args) {
		if (SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay && !SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster) {
			base.ChangeState(stateKey, isProxyState, args);
		}
		else {
            // A key stored while creation was pending replaces the new request, so the first state
            // asked for wins. For example, Idle then AttackDelay before completion both resolve to
            // Idle.
            if (_AbsoluteStatKey != ObjectState.None) {
                stateKey = _AbsoluteStatKey;
                _AbsoluteStatKey = ObjectState.None;
            }
            if (!_IsCompleteCreate) {
                _AbsoluteStatKey = stateKey;
                _StateMachine.SetNextState(stateKey, args);
                // Only the delay and attack phases start the clock; asking again for the current
                // phase keeps its remaining time instead of restarting it.
                if (_timeSet.ContainsKey(stateKey)) {
                    if (!_isTimeUpdate) { _isTimeUpdate = true; }
                    if (_curTimeSet == null || _curTimeSet != _timeSet[stateKey]) {
                        _curTimeSet = _timeSet[stateKey];
                        _curTimeSet._RemainTime = _curTimeSet._TotalTime;
                    }
                }
            }
            else {
                // Unknown keys are ignored once creation is complete.
                if (!_StateMachine.IsExistKey(stateKey)) return;
                if (_isTimeUpdate) {
                    // Enters the phase the clock reached rather than the requested key, with the
                    // remaining seconds as the state argument. Clearing the clock and table
                    // afterwards means later calls take the plain ChangeState path.
                    _StateMachine.ChangeState(_curTimeSet._State, _curTimeSet._RemainTime);
                    _isTimeUpdate = false;
                    _curTimeSet = null;
                    _timeSet.Clear();
                }
                else {
                    _StateMachine.ChangeState(stateKey, args);
                }
                _CurrentStateKey = _StateMachine._CurrentKey;
            }
		}
	}

	public override void InitStateMachine()
    {
		if (!SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
        {
            // State Machine
            _StateMachine.SetGlobalState(new FallingMaceGlobalState(this));

            _StateMachine.AddState(ObjectState.CommonIdle			, new FallingMaceLoopIdleState(this));
            _StateMachine.AddState(ObjectState.CommonAttackDelay	, new FallingMaceBeforeAttackState(this));
            _StateMachine.AddState(ObjectState.CommonAttack			, new FallingMaceAttackState(this));
            _StateMachine.AddState(ObjectState.CommonEnd			, new FallingMaceEndGameState(this));
        }
        else
        {
            // State Machine
            _StateMachine.SetGlobalState(new FallingMaceGlobalState(this));

            _StateMachine.AddState(ObjectState.CommonIdle			, new ObdeniaFallingMaceLoopIdleState(this));
            _StateMachine.AddState(ObjectState.CommonAttackDelay	, new FallingMaceBeforeAttackState(this));
            _StateMachine.AddState(ObjectState.CommonAttack			, new FallingMaceAttackState(this));
            _StateMachine.AddState(ObjectState.CommonEnd			, new ObdeniaFallingMaceEndGameState(this));
			_StateMachine.AddState(ObjectState.CommonReadyOrder		, new ObdeniaFallingMaceReadyOrderState(this));
        }
        //loop
		ChangeState(ObjectState.CommonIdle);
		// Queues Idle again so it is re-entered after the field loads, in addition to the
		// immediate call above.
		_reserveState = ObjectState.CommonIdle;
    }
    #endregion

    public override string GetAtkAnimationName()
    {
        return "atk_legacy";
    }

    /// <summary>
    /// The looping trap plays no step sound; it also returns no attack effect and raises no wall,
    /// so the attack state skips effect cleanup and blocking.
    /// </summary>
    public override void PlayStepOnSound()
    {
    }

    public override void AfterAttack()
    {
        // Returning to the delay instead of ending is what closes the loop.
        ChangeState(ObjectState.CommonAttackDelay);
    }

    public override SimpleEffect GetAtkEffect()
    {
        return null;
    }

    public override void CreateWall()
    {
    }
}
