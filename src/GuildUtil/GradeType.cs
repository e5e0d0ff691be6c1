namespace GuildUtil
{
	/// <summary>
	/// A member's rank in the guild, highest first; the value is what the server stores.
	/// </summary>
	public enum GradeType
	{
		None = 0,
		Master,
		ViceMaster,
		Elder,
		Elite,
		Knight,
		Member,
	}
}
