namespace Constants
{
	/// <summary>
	/// Animation clip names common to stage objects (gates, boxes).
	/// </summary>
	public enum StageObjectCommonAniName
	{
		idle_001,
		start_001,
		keep_001,
		end_001,
		destory_001,
		closeidle_001,
		openning_001,
	}
}
