using System.Collections.Generic;

/// <summary>
/// Remembers the list a player has already seen and the current one, so an alert shows only while
/// the current list holds something not yet seen. ConditionEqualize marks the current list as seen.
/// </summary>
public class ListCondition<T>
{
	private List<T> _seenCondition = new List<T>();

	public List<T> NewCondition { get; private set; }

	public ListCondition()
	{
		NewCondition = new List<T>();
	}

	public void SetNewCondition(List<T> newCondition)
	{
		NewCondition = newCondition != null ? new List<T>(newCondition) : new List<T>();
	}

	public bool IsConditionChanged()
	{
		for (int i = 0; i < NewCondition.Count; ++i)
		{
			if (_seenCondition.Contains(NewCondition[i]) == false)
				return true;
		}

		return false;
	}

	public void ConditionEqualize()
	{
		_seenCondition = new List<T>(NewCondition);
	}
}
