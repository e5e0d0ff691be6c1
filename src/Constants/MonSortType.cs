namespace Constants
{
	/// <summary>
	/// Monster sort as read from the object table (an int), smallest to strongest.
	/// </summary>
	public enum MonSortType
	{
		None,
		Normal,
		Elite,
		Mini_Boss,
		Small_Boss,
		Boss,
		Fury_Boss,
	}
}
