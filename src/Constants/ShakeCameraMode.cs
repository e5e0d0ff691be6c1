namespace Constants
{
	/// <summary>
	/// Strength of a camera shake. Skill data stores it as an int (cast to this enum), so the order runs from none to strongest.
	/// </summary>
	public enum ShakeCameraMode
	{
		None,
		VeryWeak,
		VeryWeak2,
		Weak,
		Strong,
	}
}
