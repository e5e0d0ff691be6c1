namespace UIConstants
{
	/// <summary>
	/// First text codes of the guild screens: a screen's texts are its offset plus a number
	/// (the guild texts are 920275xyy, one hundred per screen).
	/// </summary>
	public static class GuildCodeOffset
	{
		public const int UIGUILDJOINCOMPLETE = 920275200;
		public const int UIGuildMemberGradeChange = 920275900;
	}
}
