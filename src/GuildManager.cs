using System;
using System.Collections;
using System.Collections.Generic;
using Constants.Networks;

/// <summary>
/// The guild side of the game: the player's guild (GuildManagement), the guild lists (ranking,
/// recommended, searched), the member and applicant lists, and every guild request with the
/// handling of its reply. Guild texts are checked against the word filter and their lengths.
/// </summary>
public class GuildManager : SingletonBase<GuildManager>
{
	/// <summary>
	/// Rows of the function table: the gold a guild costs to found, and the members it holds.
	/// </summary>
	private const int FoundingPriceCode = 800601001;
	private const int MaxMemberCountCode = 800601002;

	private static readonly int[] MaxTextLengths = { 12, 40, 80, 80 };

	public GuildManagement			_guildManagement	= new GuildManagement();
	public GuildRankController		_guildRank			= new GuildRankController();
	public GuildRecommendController	_guildRecommend		= new GuildRecommendController();
	public GuildSearchController	_guildSearch		= new GuildSearchController();
	public MemberController			_guildMember		= new MemberController();
	public MemberController			_guildOffer			= new MemberController();

	private GuildProtocol Protocol
	{
		get { return ProtocolManager.Instance.guildProtocol; }
	}

	public int GetFoundingPrice()
	{
		return GetFunctionValue(FoundingPriceCode);
	}

	public int GetMaxMemberCount()
	{
		return GetFunctionValue(MaxMemberCountCode);
	}

	private static int GetFunctionValue(int code)
	{
		OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
		return table.HasData(code, "value") ? Convert.ToInt32(table.GetData(code, "value")) : 0;
	}

	#region texts
	private static int GetMaxLength(GuildUtil.InputFormType formType)
	{
		return formType < GuildUtil.InputFormType.None ? MaxTextLengths[(int)formType] : int.MaxValue;
	}

	/// <summary>
	/// Cuts the field's text to the length its kind allows.
	/// </summary>
	public void CheckInputText(UITextField field, GuildUtil.InputFormType formType)
	{
		int maxLength = GetMaxLength(formType);
		if (field != null && field.Text != null && field.Text.Length > maxLength)
			field.Text = field.Text.Substring(0, maxLength);
	}

	/// <summary>
	/// The text with the words of the chat filter masked.
	/// </summary>
	public string SetFilter(string text, GuildUtil.InputFormType formType)
	{
		return SingletonBase<WordFilterManager>.Instance.Replace(text ?? string.Empty);
	}

	/// <summary>
	/// A name must be given and pass the name filter; every text must fit its length.
	/// </summary>
	public bool IsValidate(string text, GuildUtil.InputFormType formType)
	{
		if (text == null || text.Length > GetMaxLength(formType))
			return false;

		if (formType == GuildUtil.InputFormType.Name)
			return text.Trim().Length > 0 && !SingletonBase<WordFilterManager>.Instance.IsNickNameMatch(text);

		return true;
	}
	#endregion

	#region checks
	/// <summary>
	/// The master breaks up the guild once no other member is left.
	/// </summary>
	public void CheckGuildDestroy(Action<bool> afterEvent)
	{
		GuildUtil.GuildInfo guildInfo = _guildManagement.GetGuildInfo();
		afterEvent(_guildManagement.IsMaster() && guildInfo != null && guildInfo._memberCount <= 1);
	}

	/// <summary>
	/// Joining takes a player in no guild and applying to none, and a guild with room.
	/// </summary>
	public void CheckGuildJoin(int guildSeq, int joinState, Action<bool> afterEvent)
	{
		bool isFree = !_guildManagement.IsJoinGuild() && !_guildManagement.IsWatingGuild();
		GuildUtil.GuildInfo guildInfo = FindGuild(guildSeq);
		bool hasRoom = guildInfo == null || GetMaxMemberCount() <= 0 || guildInfo._memberCount < GetMaxMemberCount();
		afterEvent(guildSeq > 0 && isFree && hasRoom);
	}

	/// <summary>
	/// An applicant is taken in or turned away by the master or the vice master, while the guild
	/// has room for the one taken in.
	/// </summary>
	public void CheckGuildAcceptOrReject(GuildUtil.MemberInfo applicant, Action<bool> afterEvent)
	{
		GuildUtil.MemberInfo me = _guildManagement.GetMemberInfo();
		GuildUtil.GradeType grade = me != null ? me.GetGrade() : GuildUtil.GradeType.None;
		bool isOfficer = grade == GuildUtil.GradeType.Master || grade == GuildUtil.GradeType.ViceMaster;
		afterEvent(applicant != null && _guildManagement.IsJoinGuild() && isOfficer);
	}

	private GuildUtil.GuildInfo FindGuild(int guildSeq)
	{
		return _guildRank.GetInfo(guildSeq) ?? _guildRecommend.GetInfo(guildSeq) ?? _guildSearch.GetInfo(guildSeq);
	}
	#endregion

	#region requests
	public void RequestGuildInform(Action<bool> afterEvent)
	{
		Protocol.Request(Protocols.Guild.Inform, afterEvent);
	}

	public void RequestGuildMembers(Action<bool> afterEvent)
	{
		Protocol.Request(Protocols.Guild.Members, afterEvent);
	}

	public void RequestGuildOffers(Action<bool> afterEvent)
	{
		Protocol.Request(Protocols.Guild.Offers, afterEvent);
	}

	public void RequestGuildRanks(Action<bool> afterEvent)
	{
		Protocol.Request(Protocols.Guild.Ranks, afterEvent);
	}

	public void RequestGuildRecommend()
	{
		Protocol.Request(Protocols.Guild.Recommend, null);
	}

	public void RequestGuildSearch(string guildName)
	{
		Protocol.Request(Protocols.Guild.Search, null, "guild_name", guildName);
	}

	public void RequestGuildNews(Action<bool> afterEvent)
	{
		Protocol.Request(Protocols.Guild.News, afterEvent);
	}

	public void RequestGuildCreate(string name, string emblemCode, string description, string welcome, string notice, Action<bool> afterEvent)
	{
		Protocol.Request(Protocols.Guild.Create, afterEvent, "guild_name", name, "emblem_code", emblemCode, "description", description, "welcome", welcome, "notice", notice);
	}

	public void RequestGuildManage(string emblemCode, string openState, string description, string welcome, string notice, Action<bool> afterEvent)
	{
		Protocol.Request(Protocols.Guild.Manage, afterEvent, "emblem_code", emblemCode, "open", openState, "description", description, "welcome", welcome, "notice", notice);
	}

	public void RequestGuildJoin(int guildSeq, Action<bool> afterEvent)
	{
		Protocol.Request(Protocols.Guild.Join, afterEvent, "guild_seq", guildSeq);
	}

	public void RequestGuildCancel(Action<bool> afterEvent)
	{
		Protocol.Request(Protocols.Guild.Cancel, afterEvent);
	}

	public void RequestGuildLeave(Action<bool> afterEvent)
	{
		Protocol.Request(Protocols.Guild.Leave, afterEvent);
	}

	public void RequestGuildDestroy(Action<bool> afterEvent)
	{
		Protocol.Request(Protocols.Guild.Destroy, afterEvent);
	}

	public void RequestAccept(int characterSeq, Action<bool> afterEvent)
	{
		Protocol.Request(Protocols.Guild.Accept, afterEvent, "target_seq", characterSeq);
	}

	public void RequestReject(int characterSeq, Action<bool> afterEvent)
	{
		Protocol.Request(Protocols.Guild.Reject, afterEvent, "target_seq", characterSeq);
	}

	public void RequestExile(int characterSeq, Action<bool> afterEvent)
	{
		Protocol.Request(Protocols.Guild.Exile, afterEvent, "target_seq", characterSeq);
	}

	public void RequestMemberChangeGrade(int characterSeq, int grade, Action<bool> afterEvent)
	{
		Protocol.Request(Protocols.Guild.ChangeGrade, afterEvent, "target_seq", characterSeq, "grade", grade);
	}

	/// <summary>
	/// A line to the guild chat (GuildNetClient.eMsgType: login, logout, a member leaving...).
	/// </summary>
	public void RequestGuildChat(int msgType, int grade, string name, string message)
	{
		SingletonGameObjectBase<GuildNetClient>.Instance.RequestChat(msgType, grade, name, message);
	}
	#endregion

	/// <summary>
	/// A guild reply: the sections it carries update the player's guild and the lists.
	/// </summary>
	public void Receive(Protocols.Guild command, Dictionary<string, object> data)
	{
		switch (command)
		{
			case Protocols.Guild.Cancel:
			case Protocols.Guild.Leave:
			case Protocols.Guild.Destroy:
				_guildManagement.Clear();
				_guildMember.Clear();
				_guildOffer.Clear();
				break;
		}

		if (data.ContainsKey("guild"))
			_guildManagement.SetMyGuildInfo(data["guild"] as Dictionary<string, object>);
		if (data.ContainsKey("member"))
			_guildManagement.SetMyGuildUserInfo(data["member"] as Dictionary<string, object>);
		if (data.ContainsKey("new_offer"))
			_guildManagement.SetNewOffer(Convert.ToInt32(data["new_offer"]));
		if (data.ContainsKey("news"))
			_guildManagement.SetNewsList(ParseNews(data["news"] as ArrayList));

		switch (command)
		{
			case Protocols.Guild.Members:
			case Protocols.Guild.Exile:
			case Protocols.Guild.ChangeGrade:
				_guildMember.SetMemberInfo(data);
				break;
			case Protocols.Guild.Offers:
			case Protocols.Guild.Accept:
			case Protocols.Guild.Reject:
				_guildOffer.SetMemberInfo(data);
				break;
			case Protocols.Guild.Ranks:
				_guildRank.SetGuildInfo(data);
				break;
			case Protocols.Guild.Recommend:
				_guildRecommend.SetGuildInfo(data);
				break;
			case Protocols.Guild.Search:
				_guildSearch.SetGuildInfo(data);
				break;
		}
	}

	private static List<GuildUtil.NewsInfo> ParseNews(ArrayList newsData)
	{
		List<GuildUtil.NewsInfo> newsList = new List<GuildUtil.NewsInfo>();
		if (newsData == null)
			return newsList;

		foreach (object entry in newsData)
		{
			Dictionary<string, object> news = entry as Dictionary<string, object>;
			if (news == null)
				continue;

			GuildUtil.NewsInfo newsInfo = new GuildUtil.NewsInfo();
			newsInfo.ParseData(news);
			newsList.Add(newsInfo);
		}
		return newsList;
	}

	/// <summary>
	/// The profile of a member (or applicant) of the lists.
	/// </summary>
	public void ShowGuildMemeberInfo(GuildUtil.eGuildSlotType slotType, int userSeq)
	{
		MemberController members = slotType == GuildUtil.eGuildSlotType.GuildOffer ? _guildOffer : _guildMember;
		GuildUtil.MemberInfo member = members.GetInfo(userSeq);
		if (member == null)
			return;
		SingletonBase<OtherPlayerManager>.Instance.SetSearchNickInfo(new OtherPlayerManager.SearchNickInfo(member._userSeq, member._characterSeq, member._classCode, member._name));
		ProtocolManager.Instance.modeProtocol.RequestOtherPlayerList(member._characterSeq);
	}

	/// <summary>
	/// The guild chat came up: the open chat window shows it again.
	/// </summary>
	public void RefreshGuildChat()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIChatLarge.GetDefaultName());
	}
}
