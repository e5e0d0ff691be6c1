/*
 * Plays the monster's intro before combat. In Ready it loops an idle clip with the shadow hidden
 * and waits for combat to become possible or for a direction trigger. It then plays the start clip
 * once, and when that clip ends it moves to ReadyOrder or NextActionThink depending on the
 * order-master check. Moving-debuff handling and avoidance priority are changed on Enter and
 * restored on Leave.
 */
using UnityEngine;


/// <summary> 스파이크 피칸 시작 상태
/// </summary>
public class SpikedFungusStartState : BaseMonsterState
{
	public enum State
	{
		Ready,
		Play,
	}
	protected State _state;
	
	public SpikedFungusStartState(MonsterRootBase owner)
	:base(owner)
	{
	}
	
	public override void Enter()
	{
		_state = State.Ready;
	
		if(null != _owner._Shadow)
		{
			_owner._Shadow.SetActive(false);
		}				
		
		_owner._AnimationController.Play("start_idle_001", WrapMode.Loop);
		
		_owner.IgnoreMovingDebuff(true);
		// The priority stays at 0 for the whole intro. Leave puts back the value from
		// GetNavMeshAgentAvoidancePriority.
		_owner._NavAgentController.avoidancePriority = 0;
	}
	
	public override void Update()
	{
		switch(_state)
		{
			case State.Ready:
			UpdateReady();
			break;
			
			case State.Play:
			UpdatePlay();
			break;
		}
	}	
	
	protected void UpdateReady()
	{		
		// When _IsAbleCombat is true, the next check also passes and switches to Play in the same
		// call, so StartCombat runs only once. With only _DirectionTrigger set, the clip plays
		// without starting combat. The monster turns toward the top-ranked threat on the
		// horizontal plane only.
		if(_owner._IsAbleCombat)
		{
			if(null != _owner._ThreatLevelList.GetTargetByRank(0))
			{
				_owner.transform.LookAt(new Vector3(_owner._ThreatLevelList.GetTargetByRank(0).transform.position.x, _owner.transform.position.y, _owner._ThreatLevelList.GetTargetByRank(0).transform.position.z));
				
				_owner.ChangeTarget(_owner._ThreatLevelList.GetTargetByRank(0));		
			}
			
			_owner.StartCombat(true);
		}	
		
		// 선공시나 배회시
		if(_owner._IsAbleCombat || _owner._DirectionTrigger)
		{
			_owner._AnimationController.Play(Constants.ActorCommonAniName.start_001.FastToString<Constants.ActorCommonAniName>(), WrapMode.Once);
			
			_state = State.Play;	
		}
	}
	
	protected void UpdatePlay()
	{		
		if(false == _owner._AnimationController._IsPlaying)
		{
			// Monsters that are not under order-master control wait in ReadyOrder. Otherwise they
			// go straight to choosing their next action.
			if(false == SingletonBase<GameInfo>.Instance.IsMonsterOrderMaster())
			{
				_owner.ChangeState(Constants.ObjectState.ActorReadyOrder, true);			
			}
			else
			{
        		_owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);      
			}
		}
	}
	
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool bTreatment = false;
		
		switch(evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
			{
				AnimationEvent _event = evt as AnimationEvent;
				
				// 이벤트 재생에 따른 처리
				switch(_event._AniEventType)
				{
					case AnimationEventType.StartAni:
					{
						// The shadow hidden in Enter reappears only when the clip fires its
						// StartAni event.
						if(null != _owner._Shadow)
						{
							_owner._Shadow.SetActive(true);
						}						
						
						bTreatment = true;
					}
					break;					
				}
			}
			break;
		}
		
		if(true == bTreatment)
			return bTreatment;	
			
		return base.OnMessage(senderObj, evt);
	}	
	
	public override void Leave()
	{
		base.Leave();
	
		_owner.IgnoreMovingDebuff(false);
		_owner._NavAgentController.avoidancePriority = _owner.GetNavMeshAgentAvoidancePriority();
	}
}
