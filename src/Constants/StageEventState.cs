namespace Constants
{
	/// <summary>
	/// Stage events passed to the map controller and the stage objects.
	/// </summary>
	public enum StageEventState
	{
		None,
		ZoneClear,
		StageClear,
		StageFail,
	}
}
