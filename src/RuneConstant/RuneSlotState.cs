namespace RuneConstant
{
	/// <summary>
	/// Frames of a rune slot's outline: whether the held rune may be equipped there.
	/// </summary>
	public enum RuneSlotState
	{
		Enable,
		Disable,
	}
}
