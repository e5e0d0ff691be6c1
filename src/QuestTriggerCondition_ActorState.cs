/*
 * Starts the time checker on each poll while the actor from the parameter set's first entry has
 * the target state as its current state machine key. A missing parameter set, or a first entry
 * that is not an ObjectBase, skips the check.
 */
using UnityEngine;

public class QuestTriggerCondition_ActorState : QuestTriggerConditionBase
{
	[SerializeField]
	protected QuestTriggerParameters _questTriggerPrameters = null;

	[SerializeField]
	protected Constants.ObjectState	_targetState;
	
	public override void StartProcess()
	{
	}
	
	protected override void CheckCondition()
	{
		if (_questTriggerPrameters == null)
			return;
		
		ObjectBase actor = _questTriggerPrameters.GetFirstParameter() as ObjectBase;
        if (actor == null)
			return;
		
		if(actor._StateMachine._CurrentKey == _targetState)
		{	
			_InTimeChecker.Start();
		}
	}
}
