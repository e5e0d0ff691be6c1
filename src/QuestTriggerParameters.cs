using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The values a quest trigger hands between its conditions and actions: a condition stores what
/// it found (an object, a UI slot, a created container), an action reads it back.
/// SetParameter replaces the held values with one; AddTriggerTargetObject appends an object.
/// </summary>
[ExecuteInEditMode]
public class QuestTriggerParameters : MonoBehaviour
{
	protected List<object> _parameters = new List<object>();

	public void Clear()
	{
		_parameters.Clear();
	}

	public void SetParameter(object parameter)
	{
		_parameters.Clear();
		if (parameter != null)
			_parameters.Add(parameter);
	}

	public void AddTriggerTargetObject(ObjectBase target)
	{
		if (target != null && !_parameters.Contains(target))
			_parameters.Add(target);
	}

	public object GetFirstParameter()
	{
		return _parameters.Count > 0 ? _parameters[0] : null;
	}

	public object[] GetParameters()
	{
		return _parameters.ToArray();
	}
}
