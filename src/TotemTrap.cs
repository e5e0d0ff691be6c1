/*
 * Sets up a totem trap and its state machine, choosing a single-player or a party set of states.
 * It also lets a requested state's time run before the object has finished creating.
 * InitActorParameter builds two time sets, attack and attack delay, each naming the other as next.
 * ChangeState starts one of them while _IsCompleteCreate is false, and Update counts it down and
 * switches to the other when it runs out. The first ChangeState after creation enters the tracked
 * state with its remaining time and then drops all time sets. Two small static holders lazily
 * build and share integer code arrays.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;

/* 사운드 전용 클래스 */
public class TotemTrapSound
{
	private static int[] _soundPaths = null;

	/// <summary>
	/// The array is built on the first GetSoundPaths call and then returned as the same instance
	/// every time, so a change made by one caller is seen by all.
	/// </summary>
	private static void SetSounds()
	{
		if (_soundPaths == null)
		{
			_soundPaths = new int[] { 454410, 454412 };
		}
	}

	public static int[] GetSoundPaths()
	{
		SetSounds();
		return _soundPaths;
	}
}

/* 이펙트 전용 클래스 */
public class TotemTrapEffect
{
	private static int[] _effectPaths = null;
	 

	/// <summary>
	/// The array is built lazily on the first GetEffectPaths call, and that one instance is shared
	/// by every caller.
	/// </summary>
	private static void SetEffects()
	{
		if (_effectPaths == null)
		{
			_effectPaths = new int[] { 563702, 563700, 563701 };
		}
	}

	public static int[] GetEffectPaths()
	{
		SetEffects();
		return _effectPaths;
	}
}

public class TotemTrap : TrapBase
{
	public int _ProjEffectPathKey { get; protected set; }
	public int _SoundPathKey { get; protected set; }

	#region Attack Timeset	               

	/// <summary>
	/// This flag is true only while a time set counts down before creation completes; Update
	/// touches _curTimeSet only while it is set.
	/// </summary>
	protected bool _isTimeUpdate = false;

	protected class TimeSet
	{
		public float _TotalTime;
		public float _RemainTime;

		public Constants.ObjectState _State;
		public Constants.ObjectState _NextState;
	}

	protected TimeSet _curTimeSet = null;

	/// <summary>
	/// Keyed by the state each time set describes. InitActorParameter fills it, and the first state
	/// change after creation clears it, so this countdown runs only once per trap.
	/// </summary>
	protected Dictionary<Constants.ObjectState, TimeSet> _timeSet = new Dictionary<Constants.ObjectState, TimeSet>();

	#endregion

	/// <summary>
	/// InitStateMachine sets this so that Update re-issues the starting state exactly once, on the
	/// first frame that field loading reports complete.
	/// </summary>
	protected bool _initState = false;

	#region Init

	public override void InitActorParameter()
	{
		base.InitActorParameter();

		TimeSet stateSet = new TimeSet();
		// The attack phase is tracked as lasting 2 seconds, whatever the clip's own length is.
		stateSet._TotalTime = 2f;
		stateSet._RemainTime = 0f;
		stateSet._State = Constants.ObjectState.CommonAttack;
		stateSet._NextState = Constants.ObjectState.CommonAttackDelay;
		_timeSet.Add(Constants.ObjectState.CommonAttack, stateSet);

		stateSet = new TimeSet();
		// The delay phase lasts the "delay" value of the skill code stored in this trap's
		// "trap_skill1_code" column.
		stateSet._TotalTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(
			(int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(
				_ObjectCode, "trap_skill1_code"), "delay");

		stateSet._RemainTime = 0f;
		stateSet._State = Constants.ObjectState.CommonAttackDelay;
		stateSet._NextState = Constants.ObjectState.CommonAttack;
		_timeSet.Add(Constants.ObjectState.CommonAttackDelay, stateSet);
	}

	public override void InitMeshObjectComponent()
	{
		// The controller is looked for on the mesh, then in its children. As a last resort a base
		// controller is added to the game object that carries an Animation component.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();

		if (_AnimationController == null)
		{
			_AnimationController = _PartsController._MeshObject.GetComponentInChildren<AnimationControllerBase>();
		}

		if (_AnimationController == null)
		{
			Animation ani = _PartsController._MeshObject.GetComponent<Animation>();
			if (ani == null)
			{
				ani = _PartsController._MeshObject.GetComponentInChildren<Animation>();
			}

			_AnimationController = ani.gameObject.AddComponent<AnimationControllerBase>();
		}

		_AnimationController.Initialize(this, "totem_", "Characters/Monster/Prop_monster/totem/");
	}

	public override void InitStateMachine()
	{
		// Outside party play, the Totem states are used. In party play, CommonEnd and
		// CommonReadyOrder get the Obdenia variants.
		if (SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay == false)
		{
			_StateMachine.SetGlobalState(new TotemTrapGlobalState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonAttack, new TotemTrapAttackState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonAttackDelay, new TotemTrapAttackDelayState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonEnd, new TotemTrapEndGameState(this));

			_initState = true;
			ChangeState(Constants.ObjectState.CommonAttack);
		}
		else
		{
			// 파티 전용
			_StateMachine.SetGlobalState(new TotemTrapGlobalState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonAttack, new TotemTrapAttackState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonAttackDelay, new TotemTrapAttackDelayState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonEnd, new ObdeniaTotemTrapEndGameState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonReadyOrder, new ObdeniaTotemTrapReadyOrderState(this));

			_initState = true;

			// A non-master client waits in CommonReadyOrder. The master starts attacking with a
			// zero remaining-time argument.
			if (SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster == false)
			{
				ChangeState(Constants.ObjectState.CommonReadyOrder);
			}
			else
			{
				ChangeState(Constants.ObjectState.CommonAttack, true, 0f);
			}
		}
	}

	#endregion

	protected override void Update()
	{
		base.Update();

		// Example: an attack set with 0.3 s left and a 0.5 s frame drops to -0.2, so the delay set
		// becomes current with its full total time, and the 0.2 s overshoot is dropped.
		if (_isTimeUpdate == true)
		{
			_curTimeSet._RemainTime -= Time.deltaTime;
			if (_curTimeSet._RemainTime <= 0)
			{
				_curTimeSet = _timeSet[_curTimeSet._NextState];
				_curTimeSet._RemainTime = _curTimeSet._TotalTime;
			}
		}

		if (_initState == true && SingletonGameObjectBase<FieldPlayManager>.Instance._FieldLoadingComplete == true)
		{
			_initState = false;

			if (SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay == false)
			{
				ChangeState(Constants.ObjectState.CommonAttack, true, 0);
			}
			else
			{
				if (SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster == false)
				{
					ChangeState(Constants.ObjectState.CommonReadyOrder);
				}
				else
				{
					ChangeState(Constants.ObjectState.CommonAttack, true, 0);
				}
			}
		}
	}

	public override void ChangeState(Constants.ObjectState stateKey, bool isProxyState = true, params object[] args)
	{
		bool isNetMaster = false;

		// The flag is true for a party client that is not net master. Such clients pass the
		// request straight to the base class, with no time tracking and no absolute key.
		isNetMaster = (SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay == true &&
					   SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster == false);

		if (isNetMaster == true)
		{
			base.ChangeState(stateKey, isProxyState, args);
			return;
		}

		// A key stored while creation was pending overrides the request and is consumed. As a
		// result, the first key requested before creation is the one applied, even if a later call
		// asks for another.
		if (_AbsoluteStatKey != Constants.ObjectState.None)
		{
			stateKey = _AbsoluteStatKey;
			_AbsoluteStatKey = Constants.ObjectState.None;
		}

		// Before creation completes, the key is only queued as the next state, and its time set,
		// if it has one, starts counting.
		if (_IsCompleteCreate == false)
		{
			_AbsoluteStatKey = stateKey;
			_StateMachine.SetNextState(stateKey, args);
			if (_timeSet.ContainsKey(stateKey) == true)
			{
				if (_isTimeUpdate == false)
				{
					_isTimeUpdate = true;
				}
				// The countdown restarts only when the requested set differs from the current one,
				// so repeated requests for the same state keep counting down.
				if (_curTimeSet == null || _curTimeSet != _timeSet[stateKey])
				{
					_curTimeSet = _timeSet[stateKey];
					_curTimeSet._RemainTime = _curTimeSet._TotalTime;
				}
			}
		}
		else
		{
			// Keys the state machine does not have are ignored, leaving the current state
			// unchanged.
			if (_StateMachine.IsExistKey(stateKey) == false)
			{
				return;
			}

			if (_isTimeUpdate == true)
			{
				// The tracked state is entered with the time left rather than the requested key.
				// Example: an attack request made before creation, followed by 0.5 s of updates,
				// enters CommonAttack with 1.5 as its argument.
				_StateMachine.ChangeState(_curTimeSet._State, _curTimeSet._RemainTime);

				_isTimeUpdate = false;
				_curTimeSet = null;
				_timeSet.Clear();
			}
			else
			{
				_StateMachine.ChangeState(stateKey, args);
			}

			// The cached key is copied from the state machine after the switch, so it reflects
			// whatever state was actually entered.
			_CurrentStateKey = _StateMachine._CurrentKey;
		}
	}
}
