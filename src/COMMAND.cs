/// <summary>
/// Names of chat commands.
/// </summary>
public static class COMMAND
{
	/// <summary>
	/// Chat channels; a value's name is the channel string WordFilterManager.Replace takes
	/// (its default channel is "world").
	/// </summary>
	public enum ChatTypePool
	{
		megaPhone,
		secret,
		guild,
	}
}
