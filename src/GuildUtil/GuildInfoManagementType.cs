namespace GuildUtil
{
	/// <summary>
	/// What the guild settings screen does: found a new guild or change the own guild.
	/// </summary>
	public enum GuildInfoManagementType
	{
		Founding,
		Change,
	}
}
