/*
 * Spawns the object with the configured code at this action's position and rotation through
 * ObjectManager. It then stores the spawned object in a parameter set so that later triggers can
 * refer to it.
 */
using UnityEngine;

public class QuestTriggerAction_SpawnObject : QuestTriggerActionBase
{
	[SerializeField]
	protected int _objectCode = 0;

	[SerializeField]
	protected QuestTriggerObjectParameters _questTriggerObjectParamers = null;

	protected override void TriggerActionProccess()
	{
		// A code of zero or below spawns nothing and leaves the parameter set untouched.
		if (_objectCode > 0)
		{
			ObjectBase spawnedObject = SingletonGameObjectBase<ObjectManager>.Instance.SpawnObject(0, _objectCode, transform.position, transform.rotation, true, false, 0f);
			if (_questTriggerObjectParamers != null)
			{
				_questTriggerObjectParamers.SetParameter(spawnedObject);
			}
		}
	}

	public void SetObjectCode(int code)
	{
		_objectCode = code;
	}
}
