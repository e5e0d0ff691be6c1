/*
 * Runs a spring trap made of several animated child springs that behave as one.
 * InitMeshObjectComponent gives each animated child a SpringTrapAniController and gathers them.
 * PlayAnimation, ReturnLand and IsAnimationPlaying then act on all of them. Per-spring animation
 * events feed counters, so buffs are distributed once all springs have reported. Before creation
 * completes, ChangeState runs a local TimeSet cycle between attack and delay. When the trap is
 * created, it enters the state that cycle reached with its remaining time. Update advances the
 * cycle and re-issues the start state once the field finishes loading.
 */
using System.Collections.Generic;
using UnityEngine;
using OBTARIX;

public class SpringTrap : TrapBase
{
	public SpringTrapAniController[] _SpringTrapAniControllers { get; protected set; }
	public List<BuffEvent> _BuffEvents { get; protected set; }

	/// <summary>
	/// Attack events received so far in this round; distribution happens when this equals the
	/// spring count.
	/// </summary>
	protected int _atkEventCount = 0;
	/// <summary>
	/// Start events received; reaching the spring count sets _IsUp.
	/// </summary>
	protected int _startEventCount = 0;

	protected float _curTick = 0;
	protected float _tick = 0.5f;

	/// <summary>
	/// Target count of the last damage buff distributed while _IsUp was false.
	/// </summary>
	protected int _prevAttackCount = 0;

	public bool _IsUp = false;

	#region Attack Timeset	               

	protected bool _isTimeUpdate = false;
	/// <summary>
	/// The TimeSet being counted down while _isTimeUpdate is true.
	/// </summary>
	protected TimeSet _curTimeSet = null;

	/// <summary>
	/// Holds at most two entries, attack and delay, each naming the other as next; it is cleared
	/// once the cycle hands over to the real state machine.
	/// </summary>
	protected Dictionary<Constants.ObjectState, TimeSet> _timeSet = new Dictionary<Constants.ObjectState, TimeSet>();

	protected class TimeSet
	{
		public float _TotalTime;
		public float _RemainTime;

		public Constants.ObjectState _State;
		public Constants.ObjectState _NextState;
	}

	#endregion

	/// <summary>
	/// Set when the state machine is built and cleared by Update after field loading, so the start
	/// state is requested twice.
	/// </summary>
	protected bool _initState = false;

	#region Init

	public override void InitActorParameter()
	{
		base.InitActorParameter();

		TimeSet stateSet = new TimeSet();
		// Attack lasts 1.3 seconds; the delay entry takes its length from the skill's delay, so
		// with a delay of 2.0 the cycle runs 1.3, 2.0, 1.3 and so on.
		stateSet._TotalTime = 1.3f;
		stateSet._RemainTime = 0f;
		stateSet._State = Constants.ObjectState.CommonAttack;
		stateSet._NextState = Constants.ObjectState.CommonAttackDelay;
		_timeSet.Add(Constants.ObjectState.CommonAttack, stateSet);

		stateSet = new TimeSet();
		stateSet._TotalTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(
			(int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(
				_ObjectCode, "trap_skill1_code"), "delay");

		stateSet._RemainTime = 0f;
		stateSet._State = Constants.ObjectState.CommonAttackDelay;
		stateSet._NextState = Constants.ObjectState.CommonAttack;
		_timeSet.Add(Constants.ObjectState.CommonAttackDelay, stateSet);
	}

	public override void SetObjectCode(int code)
	{
		base.SetObjectCode(code);

		_BuffEvents = GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(
			_ObjectCode, "trap_skill1_code"), this, null);
	}

	public override void InitMeshObjectComponent()
	{
		// Adds a controller to every direct child that has an Animation and lacks one.
		for (int i = _PartsController._MeshObject.transform.childCount - 1; i >= 0; --i)
		{
			if (_PartsController._MeshObject.transform.GetChild(i) != null &&
				 _PartsController._MeshObject.transform.GetChild(i).gameObject.GetComponent<Animation>() != null)
			{
				if (_PartsController._MeshObject.transform.GetChild(i).gameObject.GetComponent<SpringTrapAniController>() == null)
				{
					_PartsController._MeshObject.transform.GetChild(i).gameObject.AddComponent<SpringTrapAniController>();
				}
			}
		}

		// Trap01 하위에 있는 Animation + AnimationController Componetn 전부 가져옴
		_SpringTrapAniControllers = _PartsController._MeshObject.GetComponentsInChildren<SpringTrapAniController>();

		for (int i = 0; i < _SpringTrapAniControllers.Length; i++)
		{
			_SpringTrapAniControllers[i].Initialize(this, "trap01_",
				"Characters/Monster/Prop_monster/Trap01/Animation/");
		}
	}

	public override void InitStateMachine()
	{
		if (SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay == false)
		{
			_StateMachine.SetGlobalState(new SpringTrapGlobalState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonAttack, new SpringTrapAttackState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonAttackDelay, new SpringTrapAttackDelayState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonEnd, new SpringTrapEndGameState(this));

			_initState = true;

			ChangeState(Constants.ObjectState.CommonAttack, true, 0);
		}
		else
		{
			_StateMachine.SetGlobalState(new ObdeniaSpringTrapGlobalState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonAttack, new SpringTrapAttackState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonAttackDelay, new SpringTrapAttackDelayState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonEnd, new ObdeniaSpringTrapEndGameState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonReadyOrder, new ObdeniaSpringTrapReadyOrderState(this));

			_initState = true;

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

	#endregion

	#region SpringTrap Notify

	public void PlayAnimation(string name, float speed, WrapMode wrapMode, float remainTime = 0)
	{
		for (int i = 0; i < _SpringTrapAniControllers.Length; i++)
		{
			_SpringTrapAniControllers[i].Play(name, speed, wrapMode, false);
			// A positive remainTime leaves that much of the clip to play: with a clip of length
			// 1.3 and remainTime 0.4, time is set to 0.9.
			if (0 < remainTime)
			{
				_SpringTrapAniControllers[i]._CurClip.time = _SpringTrapAniControllers[i]._CurClip.length - remainTime;
			}
		}
	}

	#endregion

	// 공격 혹은 이벤트 신호를 되돌리고(기존에 공격했다면 공격을 멈추고)
	// Land Animation 까지 재생 시킴
	public void ReturnLand()
	{
		for (int i = 0; i < _SpringTrapAniControllers.Length; i++)
		{
			// Clips earlier than 94.5% of their length jump there, e.g. a 2.0-second clip jumps to
			// 1.89; clips already past that point are left alone.
			if (_SpringTrapAniControllers[i]._CurClip.time < (_SpringTrapAniControllers[i]._CurClip.length * 0.945f))
			{
				_SpringTrapAniControllers[i]._CurClip.time = (_SpringTrapAniControllers[i]._CurClip.length * 0.945f);
			}
		}

		ResetAttack();
	}

	public bool IsAnimationPlaying()
	{
		bool result = false;
		
		for (int i = 0; i < _SpringTrapAniControllers.Length; i++)
		{
			if ( _SpringTrapAniControllers[i]._IsPlaying) 
			{
				result = true;
				break;
			}
		}
		return result;
	}

	public void ResetAttack()
	{
		_atkEventCount = 0;
		_startEventCount = 0;

		_IsUp = false;

		_curTick = 0;
		_prevAttackCount = 0;
	}

	public void StartAniEvent()
	{
		if (_startEventCount < _SpringTrapAniControllers.Length)
		{
			_startEventCount++;
		}

		// Capped at the spring count, so with three springs the third and any later calls set
		// _IsUp and reset _curTick.
		if (_startEventCount == _SpringTrapAniControllers.Length)
		{
			_IsUp = true;
			_curTick = _tick;
		}
	}

	public void UpAttackEvent()
	{
		// Sets the count to full so that the single StartAttackEvent call below distributes at
		// once.
		_atkEventCount = _SpringTrapAniControllers.Length;
		StartAttackEvent();
	}

	public void StartAttackEvent()
	{
		if (_atkEventCount < _SpringTrapAniControllers.Length)
		{
			_atkEventCount++;
		}

		// 모든 애니메이션이 트리거 되었다면 BuffEvent 전송
		if (_atkEventCount == _SpringTrapAniControllers.Length)
		{
			List<BuffEvent> events = GameUtil.CloneBuffList(_BuffEvents);
			SetSendBuffEvents(events);

			// For each buff, gathers actors around every spring within the buff's scope, in all
			// directions, from the hostile group.
			for (int i = 0, count = events.Count; i < count; ++i)
			{
				List<ObjectBase> objectBaseList = new List<ObjectBase>();

				for (int j = 0; j < _SpringTrapAniControllers.Length; j++)
				{
					// 각 버프의 스코프, 각도, 유저 그룹 정보 참고
					List<Actor> actorList = SingletonGameObjectBase<ObjectManager>.Instance
						.FindActorListPoint(_SpringTrapAniControllers[j].gameObject.transform.position, events[i]._BuffScope,
								_HostileForceGroup, 360f, null, 0.049999997f, 0.0f);

					// 현재 뽑아낸 리스트에서 중복 제거
					for (int innerIndex = 0; innerIndex < actorList.Count; innerIndex++)
					{
						// An actor near two springs is added once, so it receives each buff only
						// once.
						if (objectBaseList.Contains(actorList[innerIndex]) == false)
						{
							objectBaseList.Add(actorList[innerIndex]);
						}
					}
				}

				if (0 < objectBaseList.Count && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field)
				{
					if (objectBaseList.Contains(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot))
					{
						SingletonGameObjectBase<FieldPlayManager>.Instance._FieldMissionManager.OnMissionMessage(FieldMissionType.Trap);
					}
				}

				SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvent(objectBaseList, events[i]);

				if (_IsUp == false)
				{
					if (Buff.IsDamageBuff(events[i]._BuffCode) == true)
					{
						_prevAttackCount = objectBaseList.Count;
					}
				}
			}

			// Reset so the next round again needs every spring to report.
			_atkEventCount = 0;
		}
	}

	protected override void Update()
	{
		base.Update();
		if (_isTimeUpdate == true)
		{
			// Leftover time below zero is dropped when the cycle switches, e.g. -0.02 becomes the
			// next state's full time.
			_curTimeSet._RemainTime -= UnityEngine.Time.deltaTime;
			if (_curTimeSet._RemainTime <= 0)
			{
				_curTimeSet = _timeSet[_curTimeSet._NextState];
				_curTimeSet._RemainTime = _curTimeSet._TotalTime;
			}
		}

		// Waits for the field to finish loading, then re-requests the initial state once, with the
		// same mode split as InitStateMachine.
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

		// Despite its name, this is true for party play on a client that is not net master; such
		// clients skip the timed cycle and go straight to the base ChangeState.
		isNetMaster = (SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay == true &&
					   SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster == false);

		if (isNetMaster == true)
		{
			base.ChangeState(stateKey, isProxyState, args);
			return;
		}

		// A key stored while the object was still being created overrides the requested one, once.
		if (_AbsoluteStatKey != Constants.ObjectState.None)
		{
			stateKey = _AbsoluteStatKey;
			_AbsoluteStatKey = Constants.ObjectState.None;
		}

		// Before creation completes, the key is queued and, if it has a TimeSet, the local cycle
		// starts or keeps running.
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
				// Re-requesting the state already being timed keeps its countdown rather than
				// restarting it.
				if (_curTimeSet == null || _curTimeSet != _timeSet[stateKey])
				{
					_curTimeSet = _timeSet[stateKey];
					_curTimeSet._RemainTime = _curTimeSet._TotalTime;
				}
			}
		}
		else
		{
			// Keys with no registered state are ignored after creation.
			if (_StateMachine.IsExistKey(stateKey) == false)
			{
				return;
			}

			if (_isTimeUpdate == true)
			{
				// Enters the state the cycle reached, passing its remaining time: a request for
				// attack while the cycle sits in delay with 0.7 left enters delay with 0.7.
				_StateMachine.ChangeState(_curTimeSet._State, _curTimeSet._RemainTime);

				_isTimeUpdate = false;
				_curTimeSet = null;
				// Clearing _timeSet ends the cycle for good, so later calls take the plain
				// ChangeState path.
				_timeSet.Clear();
			}
			else
			{
				_StateMachine.ChangeState(stateKey, args);
			}

			_CurrentStateKey = _StateMachine._CurrentKey;
		}
	}
}
