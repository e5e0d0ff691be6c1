namespace Constants
{
	/// <summary>
	/// Reward columns that differ by class, indexed by class from Knight (0).
	/// </summary>
	public static class REWARD_BY_CLASS
	{
		public static readonly string[] REWARD = new string[]
		{
			"get_item_knight",
			"get_item_archer",
			"get_item_wizard",
			"get_item_hammerlin",
			"get_item_assassin",
		};
	}
}
