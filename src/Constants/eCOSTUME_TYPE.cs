namespace Constants
{
	/// <summary>
	/// Costume kinds as read from the costume table.
	/// </summary>
	public enum eCOSTUME_TYPE
	{
		None,
		WING,
	}
}
