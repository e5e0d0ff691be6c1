/*
 * Idle state for an AI player. It plays the idle animation and switches to following the user root
 * when the owner has drifted too far for long enough. Otherwise it looks for an enemy.
 */
using UnityEngine;

public class AIPlayerIdleState : AIPlayerStateBase {
	public AIPlayerIdleState(Player owner):base(owner)
	{
		_followStartDistance = _owner._Offset.sqrMagnitude + 0.025f;
	}
	
	protected float _followStartDistance = 0f;
	protected float _delayTime = 0;
	protected float _delayTotalTime = 0.3f;


	#region base method
	override public void Enter()
	{
		base.Enter();
		
		_owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.ToString (), false);
		_delayTime = _delayTotalTime;
	}
	
	override public void Update()
	{
		base.Update();
		
		
		if(_followStartDistance < GameUtil.FlatDistace(_owner.transform.position, _owner._UserRoot.transform.position))
		{
			// The follow check only runs after the distance has stayed beyond the threshold for
			// 0.3 seconds in a row.
			_delayTime -= Time.deltaTime;
			if(0 < _delayTime)
			{	return;	}
			
			if(_owner.IsChangeFollowMove())		
			{
				_owner.ChangeState(Constants.ObjectState.ActorFollowMove);
			}
		}
		
		// Reached when the owner is close enough, or when the follow check did not return early.
		// The delay is reset and an enemy is searched for with full 360 degree sight.
		_delayTime = _delayTotalTime;
		
		//search target
		_owner._TargetObject = GameUtil.SearchEnemy(_owner, _owner._NotifySight, 360, true);
		if(_owner._TargetObject != null)
		{
			_owner.SetThreat(_owner._TargetObject, 0, true);
			_owner.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
		}
		
	}
	#endregion
}
