namespace RuneConstant
{
	/// <summary>
	/// Equip state of a rune as the server sends it.
	/// </summary>
	public enum RuneConstantType
	{
		NONE,
		EQUIP,
	}
}
