namespace Constants
{
	/// <summary>
	/// Product types of the in-game shop table.
	/// </summary>
	public enum shop_type
	{
		NONE,
		NORMAL,
		MILEAGE_BOX,
	}
}
