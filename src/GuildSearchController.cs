/*
 * Counts the guilds from a name search, and whenever new guild data arrives while the guild window
 * is open, refreshes its search view and reselects the default entry.
 */
using System.Collections.Generic;

/// <summary>
/// The guilds found by a name search.
/// </summary>
public class GuildSearchController : GuildController
{
	public int GetSearchCount()
	{
		return GetList(false).Count;
	}

	public override void SetGuildInfo(Dictionary<string, object> receivedData)
	{
		base.SetGuildInfo(receivedData);

		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIGuild.GetDefaultName()))
		{
			UIGuild guildUI = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIGuild.GetDefaultName()) as UIGuild;

			guildUI.RefreshSearchGuild();
			DefaultSelect();
		}
	}
}
