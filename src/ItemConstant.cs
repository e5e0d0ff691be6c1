/// <summary>
/// Constants of items.
/// </summary>
public static class ItemConstant
{
	/// <summary>
	/// Item grade as ItemTableInfo.GradeInt gives it, named by rarity (the colours of Constants.ItemGrade).
	/// </summary>
	public enum Rank
	{
		Epic = (int)Constants.ItemGrade.PURPLE,
	}
}
