using System;
using System.Collections.Generic;

/// <summary>
/// The player's own guild: the guild (joined or applied to), the player's place in it (state and
/// grade), its news, the count of new applicants, and what the player may do from that.
/// </summary>
public class GuildManagement
{
	private GuildUtil.GuildInfo			_guildInfo;
	private GuildUtil.MemberInfo		_memberInfo;
	private List<GuildUtil.NewsInfo>	_newsList = new List<GuildUtil.NewsInfo>();
	private int							_newOfferCount;

	/// <summary>
	/// The guild section of a reply; a guild seq of 0 means no guild.
	/// </summary>
	public void SetMyGuildInfo(Dictionary<string, object> data)
	{
		_guildInfo = null;
		if (data == null)
			return;

		GuildUtil.GuildInfo guildInfo = new GuildUtil.GuildInfo();
		guildInfo.ParseData(data);
		if (guildInfo._idx > 0)
			_guildInfo = guildInfo;
	}

	public void SetMyGuildUserInfo(Dictionary<string, object> data)
	{
		_memberInfo = new GuildUtil.MemberInfo();
		_memberInfo.ParseData(data);
	}

	public void Clear()
	{
		_guildInfo = null;
		_memberInfo = new GuildUtil.MemberInfo();
		_newsList.Clear();
		_newOfferCount = 0;
	}

	public GuildUtil.GuildInfo GetGuildInfo()
	{
		return _guildInfo;
	}

	public GuildUtil.MemberInfo GetMemberInfo()
	{
		return _memberInfo;
	}

	public bool IsJoinGuild()
	{
		return _guildInfo != null && _memberInfo != null && _memberInfo.GetState() == GuildUtil.MemberStateType.Join;
	}

	public bool IsWatingGuild()
	{
		return _guildInfo != null && _memberInfo != null && _memberInfo.GetState() == GuildUtil.MemberStateType.Applications;
	}

	public bool IsMaster()
	{
		return IsJoinGuild() && _memberInfo.GetGrade() == GuildUtil.GradeType.Master;
	}

	public bool IsOpen()
	{
		return _guildInfo != null && _guildInfo.IsOpen();
	}

	public void SetNewOffer(int newOfferCount)
	{
		_newOfferCount = newOfferCount;
	}

	/// <summary>
	/// Applicants wait and the player may take them in.
	/// </summary>
	public bool IsNewOffer()
	{
		return _newOfferCount > 0 && IsJoinGuild() && IsOfficer();
	}

	private bool IsOfficer()
	{
		GuildUtil.GradeType grade = _memberInfo.GetGrade();
		return grade == GuildUtil.GradeType.Master || grade == GuildUtil.GradeType.ViceMaster;
	}

	public void SetNewsList(List<GuildUtil.NewsInfo> newsList)
	{
		_newsList = newsList;
	}

	public List<GuildUtil.NewsInfo> GetNewsList()
	{
		return _newsList;
	}

	/// <summary>
	/// Puts the player's guild into effect: a member joins the guild chat under the guild and
	/// the hero's name; for anyone else the guild chat client is shut, as the guild's break-up
	/// shuts it (UIGuild), so it does not reconnect with the guild left.
	/// </summary>
	public void IssueAction()
	{
		if (IsJoinGuild())
		{
			GuildNetClient guildChat = SingletonGameObjectBase<GuildNetClient>.Instance;
			guildChat.SetMyGuildInfo(_memberInfo._grade, _guildInfo._idx, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name);
			// The guild chat server's address is asked first; its answer starts the client (ChannelUrlProtocol).
			if (!guildChat._IsInit)
				ProtocolManager.Instance.channelUrlProtocol.RequestGuildChatUrl();
			else if (!guildChat._IsConnected && !string.IsNullOrEmpty(guildChat._Ip))
				guildChat.Connect(guildChat._Ip, guildChat._Port);
		}
		else if (!SingletonGameObjectBase<GuildNetClient>.IsRelease())
		{
			GuildNetClient guildChat = SingletonGameObjectBase<GuildNetClient>.Instance;
			if (guildChat._IsInit)
				guildChat.Shutdown();
		}
	}

	/// <summary>
	/// Only the master and the vice master change the guild's settings.
	/// </summary>
	public void GuildChange(Action<bool> afterEvent)
	{
		afterEvent(IsJoinGuild() && IsOfficer());
	}

	/// <summary>
	/// The guild screen opens on the player's current guild state.
	/// </summary>
	public void CheckGuildRanking(Action<bool> afterEvent)
	{
		SingletonBase<GuildManager>.Instance.RequestGuildInform(afterEvent);
	}

	/// <summary>
	/// Founding is open to a player in no guild and applying to none.
	/// </summary>
	public void CheckGuildFounding(Action<bool> afterEvent)
	{
		afterEvent(!IsJoinGuild() && !IsWatingGuild());
	}
}
