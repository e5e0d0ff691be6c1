/*
 * Drives a looping volcano trap through a delay phase and an attack phase, timing them itself
 * until the object is fully created. InitActorParameter builds the two phases, one with a
 * data-table delay and one of 0.9 seconds. Update counts down the current phase and switches to
 * the next one when it expires. ChangeState records the requested state before creation completes
 * and enters the timed phase with its remaining time afterwards. InitStateMachine reserves
 * CommonStart, and Update applies it once field loading is complete.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class VolcanoLoop_Region006 : Volcano_Region006
{
	/// <summary>
	/// One timed phase that links its state to the state that follows it, plus its full and
	/// remaining length in seconds.
	/// </summary>
	protected class TimeSet
	{
		public float			_TotalTime;
		public float			_RemainTime;
		
		public Constants.ObjectState	_State;
		public Constants.ObjectState	_NextState;
	}

	/// <summary>
	/// True while Update should count down _curTimeSet. It is set before creation completes and
	/// cleared by the first ChangeState after creation.
	/// </summary>
	protected bool					_isTimeUpdate;
	protected TimeSet				_curTimeSet;
	/// <summary>
	/// Keyed by phase state; after ChangeState clears it, the countdown in Update is also off, so
	/// no lookup fails.
	/// </summary>
	protected Dictionary<Constants.ObjectState, TimeSet>	_timeSet = new Dictionary<Constants.ObjectState, TimeSet>();	
	protected GameObject				_meshObject;
	/// <summary>
	/// Set to CommonStart by InitStateMachine and applied once by Update.
	/// </summary>
	protected Constants.ObjectState			_reserveState = Constants.ObjectState.None;

	// Use this for initialization
	public override void InitActorParameter()
	{
		base.InitActorParameter();
		
		TimeSet timeset = new TimeSet();
		
		// The trap_skill1_code lookup gives a skill code, and that skill's "delay" becomes the
		// delay phase length.
		timeset._TotalTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "trap_skill1_code"), "delay");
		timeset._RemainTime = 0.0f;
		timeset._State = Constants.ObjectState.CommonAttackDelay;
		timeset._NextState = Constants.ObjectState.CommonAttack;
		_timeSet.Add(Constants.ObjectState.CommonAttackDelay, timeset);
		
		timeset = new TimeSet();
		timeset._TotalTime = 0.9f; // 볼캐이노 이펙트 재생시간
		timeset._RemainTime = 0.0f;
		timeset._State = Constants.ObjectState.CommonAttack;
		timeset._NextState = Constants.ObjectState.CommonAttackDelay;
		_timeSet.Add(Constants.ObjectState.CommonAttack, timeset);
	}
	
	/// <summary>
	/// Reuses or adds a small non-carving obstacle on the animated mesh. This requires
	/// GetMeshObject to find an Animation child.
	/// </summary>
	protected override void CreateObstacle()
	{
		NavMeshObstacle nmo = GetMeshObject().GetComponent<NavMeshObstacle>();
		if( nmo == null )
		{
			nmo = GetMeshObject().AddComponent<NavMeshObstacle>();
		}
		nmo.enabled = true;
		nmo.radius = 0.012f;
		nmo.height = 0.02f;
		nmo.carving = false;
	}

	/// <summary>
	/// Matching ignores case, so "Indicator" gives 1332. A name that is not listed falls back to
	/// the base class.
	/// </summary>
	public override int GetEffectPathKey(string effectName)
	{
		int returnValue = 0;
		
		switch( effectName.ToLower() )
		{
			case "atk_ready":
				returnValue = 1329;
				break;
				
			case "normal":
				returnValue = 1330;
				break;
			case "falling":
				returnValue = 1331;
				break;
			case "indicator":
				returnValue = 1332;
				break;
			case "shoot":
				returnValue = 1333;
				break;
		}
		
		if( returnValue == 0 )
		{
			return base.GetEffectPathKey(effectName);
		}
		
		return returnValue;
	}
	
	/// <summary>
	/// Caches the first Animation's GameObject under the mesh; if none is found, the search repeats
	/// next call.
	/// </summary>
	protected override GameObject GetMeshObject()
	{
		if( _meshObject == null )
		{
			Animation anim = _PartsController._MeshObject.GetComponentInChildren<Animation>();
			
			if( anim != null )
			{
				_meshObject = anim.gameObject;
			}
		}
		
		return _meshObject;
	}

	/// <summary>
	/// Runs the base setup first and then scales the mesh to 0.8.
	/// </summary>
	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		_PartsController._MeshObject.transform.localScale = Vector3.one * 0.8f;
	}

	protected override void MakeSmokeEffect()
	{
		_SmokeEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetEffectPathKey("atk_ready"), "AssetBundleCacheAutoDelete", transform, null);
	}

	/// <summary>
	/// Time left over past zero is dropped. For example, with a 3 second delay and a 0.05 second
	/// frame at 0.02 remaining, the attack phase restarts at a full 0.9.
	/// </summary>
	protected override void Update()
	{
		base.Update();
		
		if( _isTimeUpdate )
		{
			_curTimeSet._RemainTime -= Time.deltaTime;
			
			if ( _curTimeSet._RemainTime <= 0.0f )
			{
				_curTimeSet = _timeSet[_curTimeSet._NextState];
				
				_curTimeSet._RemainTime = _curTimeSet._TotalTime;
			}
		}

		// Waits for field loading, so the reserved CommonStart is applied once, on the first frame
		// after loading ends.
		if( _reserveState != Constants.ObjectState.None && SingletonGameObjectBase<FieldPlayManager>.Instance._FieldLoadingComplete )
		{
			ChangeState( _reserveState );
			_reserveState = Constants.ObjectState.None;
		}
	}

	public override void ChangeState(Constants.ObjectState stateKey, bool isProxyState = true, params object[] args)
	{
		if (SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay && !SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster)
		{
			base.ChangeState(stateKey, isProxyState, args);
		} else {
			// A key recorded before creation replaces this request once.
			if (_AbsoluteStatKey != Constants.ObjectState.None)
			{
				stateKey = _AbsoluteStatKey;
				_AbsoluteStatKey = Constants.ObjectState.None;
			}
			
			// Before creation completes, the key is queued and a timed key selects its phase,
			// keeping the remaining time if the phase is already current.
			if (!_IsCompleteCreate)
			{
				_AbsoluteStatKey = stateKey;
				_StateMachine.SetNextState(stateKey, args);
				
				if (_timeSet.ContainsKey(stateKey))
				{
					if (!_isTimeUpdate)
					{
						_isTimeUpdate = true;
					}
					
					if (_curTimeSet == null || _curTimeSet != _timeSet[stateKey]) 
					{
						_curTimeSet = _timeSet[stateKey];
						
						_curTimeSet._RemainTime = _curTimeSet._TotalTime;
					}
				}
			}
			else
			{
				// Unknown keys are ignored.
				if (!_StateMachine.IsExistKey(stateKey)) return;
				
				// The first change after creation enters the timer's phase with its remaining
				// seconds instead of the requested key, then turns timing off and clears the
				// table.
				if (_isTimeUpdate)
				{
					_StateMachine.ChangeState(_curTimeSet._State, _curTimeSet._RemainTime);
					
					_isTimeUpdate = false;
					
					_curTimeSet = null;
					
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
	

	/// <summary>
	/// Party play adds CommonReadyOrder to the five shared states.
	/// </summary>
	public override void InitStateMachine()
	{
		if (!SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
		{
			_StateMachine.SetGlobalState( new VolcanoGlobalState(this) );
			_StateMachine.AddState(Constants.ObjectState.CommonStart, new VolcanoStartState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonAttackDelay, new VolcanoBeforeAttackState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonAttack, new VolcanoAttackState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonIdle, new VolcanoAfterAttackState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonEnd, new VolcanoEndGameState(this));			
		}
		else
		{
			_StateMachine.SetGlobalState( new VolcanoGlobalState(this) );
			_StateMachine.AddState(Constants.ObjectState.CommonStart, new VolcanoStartState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonAttackDelay, new VolcanoBeforeAttackState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonAttack, new VolcanoAttackState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonIdle, new VolcanoAfterAttackState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonEnd, new VolcanoEndGameState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonReadyOrder, new VolcanoReadyOrderState(this));
		}

		_reserveState = Constants.ObjectState.CommonStart;
	}

	/// <summary>
	/// Goes back to the attack delay only if a target is found.
	/// </summary>
	public override void AfterAttack()
	{
		if( SettingTarget() )
		{
			ChangeState(Constants.ObjectState.CommonAttackDelay, true);
		}
	}

	/// <summary>
	/// Hides the smoke during the shot.
	/// </summary>
	public override void PreAttack()
	{
		if( _SmokeEffect != null )
		{
			_SmokeEffect._RootObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the smoke after the shot.
	/// </summary>
	public override void PreAfterAttack()
	{
		if( _SmokeEffect != null )
		{
			_SmokeEffect._RootObject.SetActive(true);
		}
	}
}
