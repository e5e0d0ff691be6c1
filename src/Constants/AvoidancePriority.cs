namespace Constants
{
	/// <summary>
	/// Navigation avoidance priorities of actors (same scale as ActorAvoidancePriority).
	/// </summary>
	public enum AvoidancePriority
	{
		Hero=50,
	}
}
