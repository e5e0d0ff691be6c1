namespace Constants
{
	/// <summary>
	/// Index of the item lists in a stage result.
	/// </summary>
	public enum RESULTITEM_TYPE
	{
		EQUIP,
		ETC,
	}
}
