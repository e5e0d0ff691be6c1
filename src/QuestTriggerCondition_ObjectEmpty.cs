/*
 * Starts _InTimeChecker when the first parameter of _questTriggerPrameters is null and _isEmpty is
 * true, or when it is non-null and _isEmpty is false.
 */
using UnityEngine;
using Constants;

public class QuestTriggerCondition_ObjectEmpty : QuestTriggerConditionBase
{
	[SerializeField]
	protected QuestTriggerParameters _questTriggerPrameters;

	[SerializeField]
	protected bool _isEmpty	= true;

	public override void StartProcess()
	{

	} // StartProcess ()

	protected override void CheckCondition()
	{
		// With no parameters object assigned, neither case passes.
		if( _questTriggerPrameters == null )	return;

		object tmpObject	= _questTriggerPrameters.GetFirstParameter();

		if( _isEmpty == true )
		{
			if( tmpObject == null )
			{
				_InTimeChecker.Start();
			}
		}
		else
		{
			if( tmpObject != null )
			{
				_InTimeChecker.Start();
			}
		}
	} // CheckCondition ()
} // QuestTriggerCondition_ObjectEmpty
