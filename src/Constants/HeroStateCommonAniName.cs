namespace Constants
{
	/// <summary>
	/// Animation clip names common to hero preview models.
	/// </summary>
	public enum HeroStateCommonAniName
	{
		idle_001,
		idle_002,
		start_001,
	}
}
