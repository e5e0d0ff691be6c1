/*
 * Two start states play a minion's entrance before it joins its normal behaviour. Both wait in
 * Ready until the owner can fight or _DirectionTrigger is set, turning to face the top threat when
 * there is one, then play start_001 with the "start" effect. When the clip ends the regular
 * version moves on at once, while the elite version first loops idle until the owner can fight.
 * After that, a side that is neither monster order master nor net master goes to ReadyOrder, and
 * otherwise the state goes to NextActionThink.
 */
using UnityEngine;

public class SkeletonMinionStartState : BaseMonsterState 
{
	public enum State {Ready, Play}
	
	protected State _state;
	private SimpleEffect _startEff;
	
	public SkeletonMinionStartState(MonsterRootBase owner) : base(owner) {}
	
	/// <summary>
	/// An avoidance priority of 0 is the most important value for Unity's NavMeshAgent, so other
	/// agents steer around the minion during its entrance. Leave restores the owner's usual value.
	/// </summary>
	public override void Enter ()
	{
		_state = State.Ready;
		
		_owner._AnimationController.Play ("start_idle_001", WrapMode.Once);
		
		_owner.IgnoreMovingDebuff (true);
		
		_owner._NavAgentController.avoidancePriority = 0;
	}

	public override void Update ()
	{
		switch(_state)
		{
		case State.Ready:	UpdateReady();		break;
		case State.Play:	UpdatePlay();		break;
		}
	}
	
	protected void UpdateReady()
	{
		if (_owner._IsAbleCombat && _owner._ThreatLevelList.GetTargetByRank(0) != null)
		{
			bool canState = true;
			
			// In party play only the net master starts combat and picks the target; other sides
			// only turn the minion.
			if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party &&
				!SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster)
			{
				canState = false;
			}
			
			// The target's y is replaced by the minion's own, so the turn stays horizontal.
			_owner.transform.LookAt(new Vector3(_owner._ThreatLevelList.GetTargetByRank(0).transform.position.x, _owner.transform.position.y, 
				_owner._ThreatLevelList.GetTargetByRank(0).transform.position.z));
			
			if (canState)
			{
				_owner.StartCombat (true);
				_owner.ChangeTarget( _owner._ThreatLevelList.GetTargetByRank(0));
			}
		}
		
		if (_owner._IsAbleCombat || _owner._DirectionTrigger)
		{
			_owner._AnimationController.Play(Constants.ActorCommonAniName.start_001.FastToString(), WrapMode.Once);
			
			_startEff = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("start"), "AssetBundleCacheAutoDelete", _owner.transform, null);
			
			_state = State.Play;
		}
	}
	
	protected void UpdatePlay()
	{
		if(!_owner._AnimationController._IsPlaying)
		{
			if (_startEff != null)
			{
				EffectManager.Instance.DeleteEffect(_startEff.GetHashCode());
				_startEff = null;
			}
			
			// A side that is neither master goes to ReadyOrder instead of deciding the next action
			// itself.
			if (!SingletonBase<GameInfo>.Instance.IsMonsterOrderMaster() && !SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster)
			{
				_owner.ChangeState(Constants.ObjectState.ActorReadyOrder, true);
			}
			else
			{
				_owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
			}
		}
	}
	
	/// <summary>
	/// Also cleans up when the state is left early: it resets the phase, deletes a start effect
	/// that is still alive and turns IgnoreMovingDebuff back off.
	/// </summary>
	public override void Leave()
	{
		_state = State.Ready;
		
		if (_startEff != null)
		{
			EffectManager.Instance.DeleteEffect(_startEff.GetHashCode());
			_startEff = null;
		}
		
		_owner.IgnoreMovingDebuff (false);
		
		_owner._NavAgentController.avoidancePriority = _owner.GetNavMeshAgentAvoidancePriority();
	}
	
	/// <summary>
	/// EndAni shows the shadow and is consumed here; all other events go to the base handler.
	/// </summary>
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool handled = false;
		AnimationEvent animEvt;
		
		switch(evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
			{
				animEvt = evt as AnimationEvent;
				
				if (animEvt != null)
				{
					switch(animEvt._AniEventType)
					{
					case AnimationEventType.EndAni:
						_owner._Shadow.SetActive(true);
						handled = true;
						break;
					}
				}
				break;
			}
		}
		
		if (handled == true)
			return handled;

		return base.OnMessage (senderObj, evt);
	}
}



/// <summary>
/// Plays the same entrance as SkeletonMinionStartState, with an extra Wait phase after the clip.
/// </summary>
public class SkeletonMinionEliteStartState : BaseMonsterState 
{
	public enum State {Ready, Play, Wait}
	
	protected State _state;
	private SimpleEffect _startEff;
	
	public SkeletonMinionEliteStartState(MonsterRootBase owner) : base(owner) {}
	
	public override void Enter ()
	{
		_state = State.Ready;
		
		_owner._AnimationController.Play ("start_idle_001", WrapMode.Once);
		
		_owner.IgnoreMovingDebuff (true);
		
		_owner._NavAgentController.avoidancePriority = 0;
	}

	public override void Update ()
	{
		switch(_state)
		{
		case State.Ready:	UpdateReady();		break;
		case State.Play:	UpdatePlay();		break;
		case State.Wait:	UpdateWait();		break;
		}
	}
	
	protected void UpdateReady()
	{
		if (_owner._IsAbleCombat && _owner._ThreatLevelList.GetTargetByRank(0) != null)
		{
			bool canState = true;
			
			if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party &&
				!SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster)
			{
				canState = false;
			}
			
			_owner.transform.LookAt(new Vector3(_owner._ThreatLevelList.GetTargetByRank(0).transform.position.x, _owner.transform.position.y, 
				_owner._ThreatLevelList.GetTargetByRank(0).transform.position.z));
			
			if (canState)
			{
				_owner.StartCombat (true);
				_owner.ChangeTarget( _owner._ThreatLevelList.GetTargetByRank(0));
			}
		}
		
		if (_owner._IsAbleCombat || _owner._DirectionTrigger)
		{
			_owner._AnimationController.Play(Constants.ActorCommonAniName.start_001.FastToString(), WrapMode.Once);
			
			_startEff = EffectManager.Instance.CreateEffect(_owner.GetEffectPathKey("start"), "AssetBundleCacheAutoDelete", _owner.transform, null);
			
			_state = State.Play;
		}
	}
	
	protected void UpdatePlay()
	{
		if(!_owner._AnimationController._IsPlaying)
		{
			if (_startEff != null)
			{
				EffectManager.Instance.DeleteEffect(_startEff.GetHashCode());
				_startEff = null;
			}
			
			// Moving debuffs are no longer ignored once the clip ends, and the minion loops
			// idle_001 while in Wait.
			_owner.IgnoreMovingDebuff (false);
			
			_owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.FastToString(), WrapMode.Loop);
			
			_state = State.Wait;
		}
	}
	
	protected void UpdateWait()
	{
		// The state leaves only when the owner can fight, so an entrance started by
		// _DirectionTrigger alone stays here until combat is possible.
		if(_owner._IsAbleCombat)
		{
			if (!SingletonBase<GameInfo>.Instance.IsMonsterOrderMaster() && !SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster)
			{
				_owner.ChangeState(Constants.ObjectState.ActorReadyOrder, true);
			}
			else
			{
				_owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
			}
		}
	}
	
	public override void Leave()
	{
		_state = State.Ready;
		
		if (_startEff != null)
		{
			EffectManager.Instance.DeleteEffect(_startEff.GetHashCode());
			_startEff = null;
		}
		
		_owner.IgnoreMovingDebuff (false);
		
		_owner._NavAgentController.avoidancePriority = _owner.GetNavMeshAgentAvoidancePriority();
	}
	
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool handled = false;
		AnimationEvent animEvt;
		
		switch(evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
			{
				animEvt = evt as AnimationEvent;
				
				if (animEvt != null)
				{
					switch(animEvt._AniEventType)
					{
					case AnimationEventType.EndAni:
						_owner._Shadow.SetActive(true);
						handled = true;
						break;
					}
				}
				break;
			}
		}
		
		if (handled == true)
			return handled;

		return base.OnMessage (senderObj, evt);
	}
}
