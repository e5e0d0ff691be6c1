using System.Collections.Generic;

/// <summary>
/// A value an alert watches: the newest value read and the one the player last saw. The alert
/// is raised again only when they differ.
/// </summary>
public class ValueCondition<T>
{
	public T NewCondition { get; private set; }
	public T OldCondition { get; private set; }

	public ValueCondition(T initialValue)
	{
		NewCondition = initialValue;
		OldCondition = initialValue;
	}

	public void SetNewCondition(T newCondition)
	{
		NewCondition = newCondition;
	}

	public void SetOldCondition(T oldCondition)
	{
		OldCondition = oldCondition;
	}

	public bool IsConditionChanged()
	{
		return !EqualityComparer<T>.Default.Equals(NewCondition, OldCondition);
	}

	/// <summary>
	/// The newest value becomes the seen one.
	/// </summary>
	public void ConditionEqualize()
	{
		OldCondition = NewCondition;
	}
}
