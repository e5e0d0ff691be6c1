/// <summary>
/// The guilds found by a name search.
/// </summary>
public class GuildSearchController : GuildController
{
	public int GetSearchCount()
	{
		return GetList(false).Count;
	}
}
