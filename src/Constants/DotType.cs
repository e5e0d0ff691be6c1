namespace Constants
{
	/// <summary>
	/// Damage-over-time state of a remote target as the PvP code compares it.
	/// </summary>
	public enum DotType
	{
		None,
	}
}
