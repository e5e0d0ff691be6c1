namespace Constants
{
	/// <summary>
	/// Kind of HP bar a defense object shows (an int from the object table).
	/// </summary>
	public enum HpbarType
	{
		Common,
		Party,
	}
}
