namespace Constants
{
	/// <summary>
	/// Rank of an item (rank_value of the item rank table).
	/// </summary>
	public enum eItemRank
	{
		None,
	}
}
