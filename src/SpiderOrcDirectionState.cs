/*
 * Scripted sequence: on entry it plays skill clip 3; as each clip finishes it plays skill clip 2,
 * then a walk clip while the move controller drives the owner to a fixed point. The move
 * controller's Complete event ends the sequence by switching to idle.
 */
using UnityEngine;

public class SpiderOrcDirectionState : BaseMonsterState
{
	//Fields.
	protected int _directionState;

	public SpiderOrcDirectionState(MonsterRootBase owner) : base(owner)
	{
		
	}
	
	public override void Enter()
	{
		_owner._AnimationController.Play(_owner.GetSkillAnimationName(3), WrapMode.Once);
	}
	
	public override void Update()
	{
		if(_owner._AnimationController._IsPlaying == false)
		{
			// _directionState is not reset by Enter or Leave, so it keeps its value across
			// entries; at 2 or higher no case matches and Update does nothing.
			switch(_directionState)
			{
			case 0:
				_owner._AnimationController.Play(_owner.GetSkillAnimationName(2), WrapMode.Once);

				_directionState++;
	
				break;
			// Step 1 starts the walk clip and sends the owner toward (-135, 3, 27) × 0.01 =
			// (-1.35, 0.03, 0.27); the state then waits for the move's Complete event.
			case 1:
				//walk애니매이션
				_owner._AnimationController.Play(Constants.ActorCommonAniName.walk_001.ToString());
				
				//--강제 이동
				_owner._MoveController.MoveToTargetPosition(new Vector3(-135f, 3f, 27f) * 0.01f, 0.005f, 0.03f, true);

				_directionState++;
				break;
			}
		}
	}
	
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		switch(evt._commonEventType)
		{
		case CommonEventType.MoveEvent:
			MoveEvent moveEvent = evt as MoveEvent;
			switch(moveEvent._moveEventType)
			{
			case MoveEventType.Complete:
				_owner.ChangeState(Constants.ObjectState.ActorIdle);
				break;
			}
			break;

		}
		
		// Returns false even after switching to idle, so every message reads as unhandled to the
		// caller.
		return false;
	}
	
	public override void Leave()
	{
	}
}
