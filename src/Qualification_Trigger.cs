/*
 * Completes when the assigned ObjectTrigger fires, or at once if no trigger is assigned.
 * _TargetObject is given to the trigger only when the trigger has no target of its own.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Qualification_Trigger : QualificationBase
{
	public ObjectTrigger _ObjectTrigger;
	public SpawnObject _TargetObject;

	protected override void CheckQualification()
	{
		if (_ObjectTrigger == null)
		{
			Complete();
			return;
		}
		
		if (_TargetObject != null && _ObjectTrigger._targetObject == null)
		{
			_ObjectTrigger._targetObject = _TargetObject;
		}

		if (_ObjectTrigger._IsTriggerOn)
		{
			Complete();
		}
	}
}
