/*
 * Runs skill 5 for its owner, spawning the "atk05" effect on entry. Animation events "move" and
 * "moveend" bracket a stretch where the owner walks straight ahead at twice its walk speed with
 * nav obstacle avoidance turned off. The saved avoidance settings are put back on "moveend", or on
 * Leave if the skill ends mid-move.
 */
using UnityEngine;

public class SpikedFungusSkillAction5State : MonsterSkillStateBase
{
	/// <summary>
	/// True between "move" and "moveend". Update moves only while it is set, and Leave uses it to
	/// know the avoidance settings still need restoring.
	/// </summary>
	private bool _bMove = false;
	private ObstacleAvoidanceType _orgAvoidanceType;
	private int _orgAvoidanceValue;

	public SpikedFungusSkillAction5State( MonsterRootBase owner ) : base(owner)
	{
	}
	
	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName( 5 );
	}

	public override void Enter()
	{
		base.Enter();

		SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( _owner.GetEffectPathKey("atk05"), "AssetBundleCacheAutoDelete", _owner.transform, null );
	}
	
	public override void Leave()
	{
		if( _bMove == true ) {
			_bMove = false;
			_owner._NavAgentController.obstacleAvoidanceType	= _orgAvoidanceType;
			_owner._NavAgentController.avoidancePriority		= _orgAvoidanceValue;
		}
		base.Leave();
	}
	
	public override void Update()
	{
		base.Update();
		if( _bMove == true ) {
			// Speed is per second and scaled by frame time: with _WalkSpeed 3 and a 0.02 s frame,
			// the step is 3 × 2 × 0.02 = 0.12 units along the facing.
			_owner._MoveController.Move(_owner.transform.forward * _owner._WalkSpeed * 2f * Time.deltaTime);
		}
	}
	
	public override bool OnMessage( object senderObj, BaseEvent evt )
	{
		bool isConsumption = false;
		AnimationEvent aniEvent = null;
		switch( evt._commonEventType )
		{
		/////////////////////////
		// 애니메이션 이벤트
		case CommonEventType.AnimationEvent:
			aniEvent = evt as AnimationEvent;
			if(aniEvent._AniEventType != AnimationEventType.Other)
			{
				return base.OnMessage(senderObj, evt);
			}

			// "lookatend" is swallowed with no action. Keys not listed leave isConsumption false
			// and go to the base handler.
			switch(aniEvent._KeyName)
			{
				case "lookatend":
					isConsumption = true;
					break;
				case "move":
					_orgAvoidanceType	= _owner._NavAgentController.obstacleAvoidanceType;
					_orgAvoidanceValue	= _owner._NavAgentController.avoidancePriority;
					_owner._NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
					_owner._NavAgentController.avoidancePriority = 60;
					_bMove = true;
					isConsumption = true;
					break;
				case "moveend":
					if (_bMove == true)
					{
						_bMove = false;
					}
					_owner._NavAgentController.obstacleAvoidanceType	= _orgAvoidanceType;
					_owner._NavAgentController.avoidancePriority		= _orgAvoidanceValue;
					isConsumption = true;
					break;
			}
			break;
		}
		
		if( isConsumption == true )
			return true;
		
		return base.OnMessage( senderObj, evt );
	}
}
