/*
 * These controllers fill PageControllBase containers from server dictionaries, showing 25 entries
 * per page. Guild entries come from "informs" and are keyed by _idx; members come from "members"
 * and are keyed by _userSeq, each parsed by its own ParseData. After the keyed container is
 * filled, syncContainer and calcPage run so the array view and page indices match. The rank and
 * recommend subclasses then refresh the guild UI, if it is open, and select the first guild on the
 * current page.
 */
using GameState;
using GameContents;

using System.Collections.Generic;

public class GuildController : PageControllBase<GuildUtil.GuildInfo>
{
	public GuildController() : base()
	{
		_PageShowCount = 25;
	}

	// Methods ==================================================
	public virtual void SetGuildInfo(Dictionary<string, object> receivedData)
	{
		if(receivedData == null)	return;
		// Clearing happens before the key checks, so a reply without "informs", or with a non-list
		// value under it, empties the controller, and syncContainer and calcPage are skipped.
		Clear();

		if (receivedData.ContainsKey("informs"))
		{
			System.Collections.ArrayList informsData = receivedData["informs"] as System.Collections.ArrayList;

			if (informsData != null)
			{
				for(int i = 0; i < informsData.Count; ++i)
				{
					Dictionary<string, object> info = informsData[i] as Dictionary<string, object>;

					// Entries that are not dictionaries are skipped rather than parsed.
					if(info == null)	continue;

					GuildUtil.GuildInfo guildInfo = new GuildUtil.GuildInfo();
					guildInfo.ParseData(info);
					_DictionaryContainer.Add(guildInfo._idx, guildInfo);
				}

				syncContainer();
				calcPage();
			}
		}
	}

	protected void DefaultSelect()
	{
		int index = 0;
		// This picks the guild at the start of the visible page; if the array is shorter than that
		// start index, guild seq 0 is selected.
		if (_ArrayContainer.Count > _showStartIndex)
		{
			index = _ArrayContainer[_showStartIndex]._idx;
		}
		SelectGuild(index);
	}

	public void SelectGuild(int guildSeq)
	{
		// The selection is stored even when the guild UI is not open; the UI is only updated if it
		// exists.
		_selectIndex = guildSeq;

		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIGuild.GetDefaultName()))
		{
			UIGuild guildUI = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIGuild.GetDefaultName()) as UIGuild;

			guildUI.SetGuildInfo(GetInfo(guildSeq));
		}
	}
}


public class MemberController : PageControllBase<GuildUtil.MemberInfo>
{
	// Methods ==================================================
	public MemberController() : base()
	{
		_PageShowCount = 25;
	}

	public virtual void SetMemberInfo(Dictionary<string, object> receivedData)
	{
		if(receivedData == null)	return;
		Clear();

		if (receivedData.ContainsKey("members"))
		{
			System.Collections.ArrayList membersData = receivedData["members"] as System.Collections.ArrayList;

			if (membersData != null)
			{
				for (int i = 0; i < membersData.Count; ++i)
				{
					Dictionary<string, object> info = membersData[i] as Dictionary<string, object>;

					if(info == null)	continue;
					
					GuildUtil.MemberInfo memberInfo = new GuildUtil.MemberInfo();
					memberInfo.ParseData(info);
					_DictionaryContainer.Add(memberInfo._userSeq, memberInfo);
				}

				syncContainer();
				calcPage();
			}
		}
	}
}


public class GuildRankController : GuildController
{
	public GuildRankController() : base()
	{
	}

	public override void SetGuildInfo(Dictionary<string, object> receivedData)
	{
		// The base call fills and syncs the containers first, so the DefaultSelect that follows
		// reads the fresh array.
		base.SetGuildInfo(receivedData);

		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIGuild.GetDefaultName()))
		{
			UIGuild guildUI = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIGuild.GetDefaultName()) as UIGuild;

			guildUI.RefreshRankerGuild();
			DefaultSelect();
		}
	}
}


public class GuildRecommendController : GuildController
{
	public GuildRecommendController() : base()
	{
	}

	public override void SetGuildInfo(Dictionary<string, object> receivedData)
	{
		base.SetGuildInfo(receivedData);

		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIGuild.GetDefaultName()))
		{
			UIGuild guildUI = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIGuild.GetDefaultName()) as UIGuild;

			guildUI.RefreshRecommendGuild();
			DefaultSelect();
		}
	}
}
