/*
 * Enums for the chat window: guild grades, window size, tabs, tab animation states and message
 * kinds. In ChatSize, ChatTab and ChatTabAnim the End member equals the number of members before
 * it, for example ChatTab.End = 3.
 */
namespace Chat
{
	/// <summary>
	/// The numbers fall as rank rises: Master is 920275991 and Member is 920275993, so a larger
	/// value does not mean a higher grade.
	/// </summary>
	public enum ChatGuildMemberGrade
	{
		Member = 920275993,
		SubMaster = 920275992,
		Master = 920275991,
	}

	public enum ChatSize
	{
		None = 0,
		Small,
		Large,
		End,
	}

	public enum ChatTab
	{
		WorldChat = 0,
		Guild,
		Secret,
		End,
	}

	public enum ChatTabAnim
	{
		Enable = 0,
		Select,
		Disable,
		End,
	}

	/// <summary>
	/// Kinds 0 to 7 are small consecutive numbers. The other kinds use large codes that do not
	/// follow member order: Block (920892003) is listed before CreateGuild (920263305).
	/// </summary>
	public enum MessageType
	{
		None = 0,
		Channel = 1,
		Secret = 2,
		SecretMyChat = 3,
		GuildChat = 4,
		SystemBroadcast = 5,
		PlayerBroadcast = 6,
		/// <summary>
		/// First kind after the player lines: lines before it carry a player's name (UIChatLargeSlotBase).
		/// </summary>
		RankSpeaker = 7,
		SystemMessage = 920263100,
		BlockRule = 920263101,
		BlockRule2 = 920263102,
		NoticeSecret = 920263103,
		NoticeSquare = 920263104,
		Filter = 920263201,
		OfflineUser = 920263202,
		MessageForMe = 920263204,
		InvalidSquare = 920263205,
		MaxSquare = 920263206,
		NoticeChannel = 920263401,
		InvalidChannel = 920263402,
		FullChannel = 920263403,
		SquareInputAttribute = 920220116,
		StringInputAttribute = 920220117,
		GetItem = 920263301,
		Intensify = 920263302,
		JackpotGem = 920263303,
		JackpotGold = 920263304,
		Block = 920892003,
		CreateGuild = 920263305,
		NotifyGuild = 920263207,
		GuildUserLogin = 920263208,
		GuildUserLogout = 920263209,
		GuildJoin = 920263210,
		GuildLeave = 920263211,
		GuildDeny = 920263212,
		GuildChange = 920263213,
	}
}
