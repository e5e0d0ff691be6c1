namespace Constants
{
	/// <summary>
	/// Kinds of stage rank reward.
	/// </summary>
	public enum StageRankRewardType
	{
		NONE,
		Gold,
		Gem,
		HeroCoin,
		Item,
	}
}
