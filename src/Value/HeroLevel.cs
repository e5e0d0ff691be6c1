namespace Value
{
	/// <summary>
	/// Index of a hero's levels (CharacterInfo._Levels): the current (normal) level first, then
	/// the paragon level.
	/// </summary>
	public enum HeroLevel
	{
		HeroLevel_Current = 0,
	}
}
