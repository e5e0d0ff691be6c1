using System.Collections.Generic;

/// <summary>
/// Remembers the value a player has already seen and the current one, so an alert shows only while
/// the current value differs from the one seen. ConditionEqualize marks the current value as seen;
/// SetOldCondition sets the value seen (the state at login).
/// </summary>
public class ValueCondition<T>
{
	private T _seenCondition;

	public T NewCondition { get; private set; }

	public ValueCondition(T initialCondition)
	{
		_seenCondition = initialCondition;
		NewCondition = initialCondition;
	}

	public void SetNewCondition(T newCondition)
	{
		NewCondition = newCondition;
	}

	public void SetOldCondition(T oldCondition)
	{
		_seenCondition = oldCondition;
	}

	public bool IsConditionChanged()
	{
		return !EqualityComparer<T>.Default.Equals(NewCondition, _seenCondition);
	}

	public void ConditionEqualize()
	{
		_seenCondition = NewCondition;
	}
}
