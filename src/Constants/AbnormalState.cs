namespace Constants
{
	/// <summary>
	/// Abnormal state of a remote target as the PvP code compares it.
	/// </summary>
	public enum AbnormalState
	{
		None,
	}
}
