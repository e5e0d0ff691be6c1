namespace Constants
{
	/// <summary>
	/// Animation clip names of the Baphomet model.
	/// </summary>
	public enum BaphometAniClipName
	{
		roar_001,
		atk_005,
	}
}
