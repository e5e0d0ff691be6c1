/*
 * Adds the bugbear wizard's message handling and its per-state types. The global state consumes
 * PlaySound animation events by passing them to the owner's audio controller and forwards every
 * other event to MonsterGlobalState. The remaining classes only bind the wizard to the shared
 * monster states and add no behaviour of their own.
 */
using UnityEngine;

public class BugbearWizardGlobalState : MonsterGlobalState
{
	public BugbearWizardGlobalState(MonsterRootBase owner) : base(owner) { }

	//메시지 핸들러
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isPassChild = false;
		switch (evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:

				AnimationEvent animationEvent = evt as AnimationEvent;
				switch (animationEvent._AniEventType)
				{

					case AnimationEventType.PlaySound:		//사운드재생

						// Returning true after this keeps the sound event from reaching
						// MonsterGlobalState.
						_owner._ObjectAudioController.PlaySound(animationEvent);
						isPassChild = true;
						break;
				}
				break;
		}
		if (isPassChild)
			return true;
		return base.OnMessage(senderObj, evt);
	}
}

public class BugbearWizardIdleState : MonsterIdleState
{
	public BugbearWizardIdleState(MonsterRootBase owner) : base(owner) { }
}

public class BugbearWizardPatrolState : MonsterPatrolState
{
	public BugbearWizardPatrolState(MonsterRootBase owner) : base(owner) { }
}

public class BugbearWizardPrepareCombatState : MonsterPrepareCombatState
{
	public BugbearWizardPrepareCombatState(MonsterRootBase owner) : base(owner) { }
}

public class BugbearWizardMoveToPositionState : MonsterMoveToPositionState
{
	public BugbearWizardMoveToPositionState(MonsterRootBase owner) : base(owner) { }
}

public class BugbearWizardChaseState : MonsterChaseState
{
	public BugbearWizardChaseState(MonsterRootBase owner) : base(owner) { }
}

public class BugbearWizardNextActionThinkState : MonsterNextActionThinkState
{
	public BugbearWizardNextActionThinkState(MonsterRootBase owner) : base(owner) { }
}
