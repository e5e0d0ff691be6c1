namespace Constants
{
	/// <summary>
	/// Named by the buff classes' `using EventType = Constants.EventType;` lines. The buffs compare
	/// their event's kind with BuffEventType.
	/// </summary>
	public enum EventType
	{
		None,
	}
}
