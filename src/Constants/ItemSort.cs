namespace Constants
{
	/// <summary>
	/// Item sort_type values of the item table.
	/// </summary>
	public enum ItemSort
	{
		None,
		EQUIP,
		MATERIAL,
		ITEMPIECE,
		CONSUMABLE,
		COSTUME,
		CHEST,
	}
}
