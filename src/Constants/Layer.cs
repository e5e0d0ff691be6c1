namespace Constants
{
	/// <summary>
	/// Engine layers the game uses by number.
	/// </summary>
	public enum Layer
	{
		Default,
		TransparentFX,
	}
}
