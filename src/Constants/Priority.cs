namespace Constants
{
	/// <summary>
	/// Priorities of outside forces (pushes and pulls) on an actor.
	/// </summary>
	public enum Priority
	{
		None,
		Magnet2,
		Oust,
	}
}
