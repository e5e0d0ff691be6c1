namespace Constants
{
	/// <summary>
	/// Phases of a buff's event passed through the buff classes (aliased as EventType there).
	/// </summary>
	public enum EventType
	{
		None,
		Start,
		Update,
		End,
	}
}
