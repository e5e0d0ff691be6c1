/*
 * Drives a looping volcano trap that waits an attack delay, attacks, and waits again.
 * InitActorParameter builds two timed phases: the delay, whose length comes from the data table,
 * and a 0.9 second attack. ChangeState either hands off to the base class for party clients that
 * are not the network master, or, before creation completes, records the requested state and
 * starts its phase timer. Once creation completes, the first real state change enters the recorded
 * phase with its remaining time. Update registers the trap once with a VolcanoGroupHandler on a
 * monster marked VolcanoQueen, and WakeUp, Sleep and SetAttackable let outside code start, end or
 * gate it.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;


public class VolcanoLoop_Kaius : Volcano_Region006
{
	/// <summary>
	/// One timed phase: the state it stands for, the state that follows it, and its full and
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
	/// Set by the first ChangeState into a timed phase before creation completes, and cleared by
	/// the first ChangeState after creation once that pending phase has been entered.
	/// </summary>
	protected bool					_isTimeUpdate;
	protected TimeSet				_curTimeSet;
	/// <summary>
	/// Keyed by the state each phase stands for; ChangeState clears it after use, so timed lookups
	/// find nothing afterwards.
	/// </summary>
	protected Dictionary<Constants.ObjectState, TimeSet>	_timeSet = new Dictionary<Constants.ObjectState, TimeSet>();	
	protected GameObject				_meshObject;
	protected Constants.ObjectState			_reserveState = Constants.ObjectState.None;
	/// <summary>
	/// Guards the one-time group registration in Update; Awake resets it to false.
	/// </summary>
	protected bool					_addMasterList;
	/// <summary>
	/// Cleared by Sleep and set by SetAttackable.
	/// </summary>
	public bool					_attackable;

	// Use this for initialization
	public override void InitActorParameter()
	{
		base.InitActorParameter();
		
		TimeSet timeset = new TimeSet();
		
		// Two lookups: the object's trap_skill1_code gives a skill code, and that skill's "delay"
		// column becomes the delay phase length.
		timeset._TotalTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "trap_skill1_code"), "delay");
		timeset._RemainTime = 0.0f;
		timeset._State = Constants.ObjectState.CommonAttackDelay;
		timeset._NextState = Constants.ObjectState.CommonAttack;
		// Dictionary.Add throws on a duplicate key, so this method must run only once per
		// instance.
		_timeSet.Add(Constants.ObjectState.CommonAttackDelay, timeset);
		
		timeset = new TimeSet();
		timeset._TotalTime = 0.9f; // 볼캐이노 이펙트 재생시간
		timeset._RemainTime = 0.0f;
		timeset._State = Constants.ObjectState.CommonAttack;
		// Each phase names the other as its next state, which forms the delay, attack, delay loop.
		timeset._NextState = Constants.ObjectState.CommonAttackDelay;
		_timeSet.Add(Constants.ObjectState.CommonAttack, timeset);
	}
	
	/// <summary>
	/// Reuses or adds a NavMeshObstacle on the animated mesh, then makes it small and non-carving,
	/// so agents steer around it without the navmesh being cut. This requires GetMeshObject to find
	/// an Animation child.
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
	/// Matching ignores case because of ToLower, so "Shoot" gives 1353. Any name not listed leaves
	/// 0, and the base class resolves it.
	/// </summary>
	public override int GetEffectPathKey(string effectName)
	{
		int returnValue = 0;
		
		switch( effectName.ToLower() )
		{
			case "atk_ready":
				returnValue = 1352;
				break;
				
			case "normal":
				returnValue = 1357;
				break;
			case "falling":
				returnValue = 1350;
				break;
			case "indicator":
				returnValue = 1351;
				break;
			case "shoot":
				returnValue = 1353;
				break;
		}
		
		if( returnValue == 0 )
		{
			return base.GetEffectPathKey(effectName);
		}
		
		return returnValue;
	}
	
	/// <summary>
	/// Caches the GameObject holding the first Animation under the mesh. If none is found the field
	/// stays null and the search runs again on the next call.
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
	/// The obstacle comes first, then the animation controller is reused or added and given its
	/// clip prefix and effect folder, then the smoke effect, and the mesh is scaled to 0.8.
	/// </summary>
	public override void InitMeshObjectComponent()
	{
		CreateObstacle();
		
		_AnimationController = GetMeshObject().GetComponent<AnimationControllerBase>();
		if( _AnimationController == null )
		{
			_AnimationController = GetMeshObject().AddComponent<AnimationControllerBase>();
		}

		_AnimationController.Initialize(this, "kaius_atk08_volcano_", "SP/effects/mon_trap/region06/");
		MakeSmokeEffect();
		
		_PartsController._MeshObject.transform.localScale = Vector3.one * 0.8f;
	}

	/// <summary>
	/// Sets every non-particle renderer under the mesh to opaque white. Reading Renderer.material
	/// gives that renderer its own material instance.
	/// </summary>
	private void SetColor()
	{
		Color color = new Color(1f, 1f, 1f, 1f);
		Renderer[] rendereres = _PartsController._MeshObject.GetComponentsInChildren<Renderer>();
		for( int i = 0; i < rendereres.Length; ++i )
		{
			if( rendereres[i].GetComponent<ParticleSystem>() != null ) continue;

			if( rendereres[i].material != null )
			{
				rendereres[i].material.color = color;
			}
		}
	}

	/// <summary>
	/// The smoke is the "atk_ready" effect parented to this transform; PreAttack hides it and
	/// PreAfterAttack shows it again.
	/// </summary>
	protected override void MakeSmokeEffect()
	{
		_SmokeEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetEffectPathKey("atk_ready"), "AssetBundleCacheAutoDelete", transform, null);
	}

	protected override void Awake()
	{
		base.Awake();
		_addMasterList = false;
	}

	public void WakeUp()
	{
		ChangeState(Constants.ObjectState.CommonStart);
	}

	public void Sleep()
	{
		_attackable = false;
		ChangeState(Constants.ObjectState.CommonEnd);
	}

	/// <summary>
	/// Nothing runs until the object is fully created and active. After that, the actor list is
	/// scanned every frame until a VolcanoQueen monster with a VolcanoGroupHandler is found. A
	/// queen that has no handler is skipped and the scan tries again next frame.
	/// </summary>
	protected override void Update()
	{
		base.Update();
		if (!_IsCompleteCreate || !_IsActive) return;

		if (!_addMasterList)
		{
			List<Actor> monsters = SingletonGameObjectBase<ObjectManager>.Instance.GetActorsList();
			for (int i = 0, count = monsters.Count; i < count; ++i)
			{
				if (monsters[i].IsMonster() && GameUtil.IsMarked((int)monsters[i]._ExistType, (int)Constants.ExistType.VolcanoQueen))
				{
					VolcanoGroupHandler handler = monsters[i].GetComponent<VolcanoGroupHandler>();
					if (handler != null)
					{
						handler.AddGroup(this);
						_addMasterList = true;
						break;
					}
				}
			}
		}
	}

	public override void ChangeState(Constants.ObjectState stateKey, bool isProxyState = true, params object[] args)
	{
		// Party clients that are not the network master let the base class apply the state as a
		// proxy.
		if (SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay && !SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster)
		{
			base.ChangeState(stateKey, isProxyState, args);
		} else {
			// A key recorded before creation completed overrides this request once. For example,
			// if CommonAttack was recorded, a later ChangeState(CommonStart) enters CommonAttack.
			if (_AbsoluteStatKey != Constants.ObjectState.None)
			{
				stateKey = _AbsoluteStatKey;
				_AbsoluteStatKey = Constants.ObjectState.None;
			}
			
			// Before creation completes, the key is recorded and queued, and a timed key selects
			// its phase.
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
					
					// Asking again for the current phase keeps its remaining time; only a
					// different phase restarts at its full length.
					if (_curTimeSet == null || _curTimeSet != _timeSet[stateKey]) 
					{
						_curTimeSet = _timeSet[stateKey];
						
						_curTimeSet._RemainTime = _curTimeSet._TotalTime;
					}
				}
			}
			else
			{
				// Unknown keys are dropped here, after any recorded key has already been cleared.
				if (!_StateMachine.IsExistKey(stateKey)) return;
				
				// The first change after creation enters the phase the timer was on and passes its
				// remaining seconds as the action value, ignoring the requested key. Timing is
				// then turned off so this happens only once.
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
	/// Both branches register the same five states, and party play adds CommonReadyOrder.
	/// CommonStart is reserved at the end.
	/// </summary>
	public override void InitStateMachine()
	{
		if (!SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
		{
			_StateMachine.SetGlobalState( new VolcanoGlobalState(this) );
			_StateMachine.AddState(Constants.ObjectState.CommonStart, new VolcanoKaiusStartState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonAttackDelay, new VolcanoKaiusBeforeAttackState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonAttack, new VolcanoKaiusAttackState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonIdle, new VolcanoKaiusAfterAttackState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonEnd, new VolcanoKaiusEndGameState(this));			
		}
		else
		{
			_StateMachine.SetGlobalState(new VolcanoGlobalState(this) );
			_StateMachine.AddState(Constants.ObjectState.CommonStart, new VolcanoKaiusStartState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonAttackDelay, new VolcanoKaiusBeforeAttackState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonAttack, new VolcanoKaiusAttackState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonIdle, new VolcanoKaiusAfterAttackState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonEnd, new VolcanoKaiusEndGameState(this));
			_StateMachine.AddState(Constants.ObjectState.CommonReadyOrder, new VolcanoKaiusReadyOrderState(this));
		}

		_reserveState = Constants.ObjectState.CommonStart;
	}

	/// <summary>
	/// The loop goes back to the attack delay only when SettingTarget finds a target.
	/// </summary>
	public override void AfterAttack()
	{
		if( SettingTarget() )
		{
			ChangeState(Constants.ObjectState.CommonAttackDelay, true);
		}
	}

	/// <summary>
	/// Hides the smoke while the shot plays.
	/// </summary>
	public override void PreAttack()
	{
		if( _SmokeEffect != null )
		{
			_SmokeEffect._RootObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the smoke again after the shot.
	/// </summary>
	public override void PreAfterAttack()
	{
		if( _SmokeEffect != null )
		{
			_SmokeEffect._RootObject.SetActive(true);
		}
	}

	public void SetAttackable(bool able)
	{
		_attackable = able;
	}
}
