using UnityEngine;

/// <summary>
/// Trigger parameters that start from objects placed with the trigger (scene objects, a source
/// trigger); actions may replace them at run time as with any parameters.
/// </summary>
public class QuestTriggerObjectParameters : QuestTriggerParameters
{
	[SerializeField]
	protected Object[] _objectParameters;

	private void Awake()
	{
		if (_objectParameters == null)
			return;

		for (int i = 0; i < _objectParameters.Length; i++)
		{
			if (_objectParameters[i] != null)
				_parameters.Add(_objectParameters[i]);
		}
	}
}
