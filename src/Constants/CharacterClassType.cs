namespace Constants
{
	/// <summary>
	/// Index of the character's level kinds (the player's own level first); CountOfMaximum is the count.
	/// </summary>
	public enum CharacterClassType
	{
		Player,
		CountOfMaximum,
	}
}
