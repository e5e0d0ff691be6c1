namespace RuneConstant
{
	/// <summary>
	/// Frames of a rune slot's state sprite.
	/// </summary>
	public enum RuneSlotAnimType
	{
		Enable,
		UnLock,
		Lock,
		Equiped,
	}
}
