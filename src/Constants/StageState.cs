namespace Constants
{
	/// <summary>
	/// Progress of a stage map: the opening direction, play, then cleared or failed.
	/// </summary>
	public enum StageState
	{
		None,
		Direction,
		Play,
		Complete,
		Fail,
	}
}
