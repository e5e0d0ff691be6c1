namespace Constants.Networks
{
	/// <summary>
	/// Keys shared by every request and reply of the game server. A reply carries its command under
	/// Command and its payload under DataField; requests name the user, server and character with
	/// the other keys.
	/// </summary>
	public class ProtocolKey
	{
		public const string Command = "cmd";
		public const string DataField = "data";

		public const string UserSeq = "user_seq";
		public const string CharacterSeq = "character_seq";
		public const string ServerID = "server_id";
		public const string ZenvalorID = "zenvalor_id";

		public const string player = "player";
		public const string raid = "raid";
	}
}
