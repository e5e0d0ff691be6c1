namespace Constants
{
	/// <summary>
	/// Spawn group numbers; IsNotGroup spawns outside any group.
	/// </summary>
	public enum GroupNumberType
	{
		IsNotGroup,
	}
}
