/*
 * Sends requests and routes replies by command code. On its first call, GetProtocol builds a table
 * from each value of the listed command enums to the protocol object that handles it, and
 * NetworkManager uses that table to pick a reply's handler. RequestVersion sends an unlinked
 * version check and registers a callback under the returned sequence number. The private
 * VersionProtocol stores the reply in GameInfo._versionInfo, and the callback then either
 * continues or calls NETWORK_FAILURE.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Constants.Networks;

/// <summary>
/// Holds one object per protocol and knows which of them owns each command code (the values of
/// its enum under Constants.Networks.Protocols), so NetworkManager can hand every reply to it.
/// </summary>
public class ProtocolManager : SingletonGameObjectBase<ProtocolManager>
{
	public UserProtocol userProtocol = new UserProtocol();
	public CharacterProtocol characterProtocol = new CharacterProtocol();
	public StageProtocol stageProtocol = new StageProtocol();
	public ItemProtocol itemProtocol = new ItemProtocol();
	public ModeProtocol modeProtocol = new ModeProtocol();
	public ShopProtocol shopProtocol = new ShopProtocol();
	public GuildProtocol guildProtocol = new GuildProtocol();
	public FriendProtocol friendProtocol = new FriendProtocol();
	public QuestProtocol questProtocol = new QuestProtocol();
	public SkillProtocol skillProtocol = new SkillProtocol();
	public RuneProtocol runeProtocol = new RuneProtocol();
	public PetProtocol petProtocol = new PetProtocol();
	public PostProtocol postProtocol = new PostProtocol();
	public PurchaseProtocol purchaseProtocol = new PurchaseProtocol();
	public CouponProtocol couponProtocol = new CouponProtocol();
	public DalyShopProtocol dailyShopProtocol = new DalyShopProtocol();
	public EventProtocol eventProtocol = new EventProtocol();
	public FishingProtocol fishingProtocol = new FishingProtocol();
	public PartyProtocol partyProtocol = new PartyProtocol();
	public PVPMatchProtocol pvpMatchProtocol = new PVPMatchProtocol();
	public WorldChatProtocol worldChatProtocol = new WorldChatProtocol();
	public ExternalToolsProtocol externalToolsProtocol = new ExternalToolsProtocol();
	public CheatKeyProtocol cheatKeyProtocol = new CheatKeyProtocol();
	public ChannelUrlProtocol channelUrlProtocol = new ChannelUrlProtocol();
	public AchievementProtocol achievementProtocol = new AchievementProtocol();
	public ActivityProtocol activityProtocol = new ActivityProtocol();
	public BuffProtocol buffProtocol = new BuffProtocol();
	public UpdateProtocol updateProtocol = new UpdateProtocol();

	/// <summary>
	/// Private, so it is reached only through the table and RequestVersion.
	/// </summary>
	private VersionProtocol _versionProtocol = new VersionProtocol();
	private Dictionary<int, ProtocolBase> _commandOwners;

	/// <summary> The protocol that owns a command code, or null. </summary>
	public ProtocolBase GetProtocol(int command)
	{
		// The table fills lazily on the first lookup and records the objects the public fields
		// hold at that moment, so assigning a new object to a field afterwards does not change
		// which object handles its codes.
		if (_commandOwners == null)
		{
			_commandOwners = new Dictionary<int, ProtocolBase>();
			// Each entry is written with the indexer, so if two enums share a numeric value, the
			// enum added later takes that code.
			AddOwner(typeof(Protocols.Version), _versionProtocol);
			AddOwner(typeof(Protocols.User), userProtocol);
			AddOwner(typeof(Protocols.Character), characterProtocol);
			// One object can own several enums, so Reforge replies go to characterProtocol as
			// well.
			AddOwner(typeof(Protocols.Reforge), characterProtocol);
			AddOwner(typeof(Protocols.Stage), stageProtocol);
			AddOwner(typeof(Protocols.Item), itemProtocol);
			AddOwner(typeof(Protocols.Mode), modeProtocol);
			AddOwner(typeof(Protocols.Shop), shopProtocol);
			AddOwner(typeof(Protocols.Friend), friendProtocol);
			AddOwner(typeof(Protocols.Quest), questProtocol);
			AddOwner(typeof(Protocols.Skill), skillProtocol);
			AddOwner(typeof(Protocols.Rune), runeProtocol);
			AddOwner(typeof(Protocols.Pet), petProtocol);
			AddOwner(typeof(Protocols.Post), postProtocol);
			AddOwner(typeof(Protocols.Purchase), purchaseProtocol);
			AddOwner(typeof(Protocols.Coupon), couponProtocol);
			AddOwner(typeof(Protocols.DailyShop), dailyShopProtocol);
			AddOwner(typeof(Protocols.Event), eventProtocol);
			AddOwner(typeof(Protocols.Fishing), fishingProtocol);
			AddOwner(typeof(Protocols.Party), partyProtocol);
			AddOwner(typeof(Protocols.PVPMatch), pvpMatchProtocol);
			AddOwner(typeof(Protocols.Chat), worldChatProtocol);
			AddOwner(typeof(Protocols.ExternalTools), externalToolsProtocol);
			AddOwner(typeof(Protocols.ChannelUrl), channelUrlProtocol);
			AddOwner(typeof(Protocols.Achievement), achievementProtocol);
			AddOwner(typeof(Protocols.Activity), activityProtocol);
			AddOwner(typeof(Protocols.Buff), buffProtocol);
			AddOwner(typeof(Protocols.Guild), guildProtocol);
			AddOwner(typeof(CheatKeyProtocol.CHEATKEY), cheatKeyProtocol);
			// This is set after every enum has been added, so 999999 belongs to cheatKeyProtocol
			// whether or not any enum lists it.
			_commandOwners[CheatCommand] = cheatKeyProtocol;
		}

		ProtocolBase owner;
		// For an unknown code, TryGetValue leaves owner at its default of null, and the caller
		// receives null.
		_commandOwners.TryGetValue(command, out owner);
		return owner;
	}

	/// <summary> Every cheat is sent under this code (CheatKeyProtocol) to the cheat URL. </summary>
	private const int CheatCommand = 999999;

	private void AddOwner(Type commandEnum, ProtocolBase owner)
	{
		foreach (object command in Enum.GetValues(commandEnum))
		{
			// Convert.ToInt32 turns each boxed enum member into its numeric code; for example, a
			// member equal to 5 becomes key 5.
			_commandOwners[Convert.ToInt32(command)] = owner;
		}
	}

	/// <summary>
	/// Asks the version server for the connect state, the server and CDN addresses and the
	/// environment; callback runs once they are stored in GameInfo._versionInfo. A failure offers
	/// to start over from the intro.
	/// </summary>
	public void RequestVersion(Action callback)
	{
		// This is unlinked (false) because the check runs before login, so no "c" link value
		// exists yet.
		ProtocolData data = new ProtocolData(false);
		data.AddData("app_ver", SingletonGameObjectBase<ClientInfo>.Instance._Version);
		data.AddData("shop", SingletonGameObjectBase<ClientInfo>.Instance._StoreType);
		data.AddData("language", LocalizationUtil.Language);

		// The returned sequence ties this request to the callback registered below.
		int sequence = NetworkManager.instance.SendRequest((int)Protocols.Version.CheckVersion, data, true);
		_versionProtocol.SetProcessAfterEvent(sequence, isSuccess =>
		{
			if (isSuccess)
			{
				callback();
			}
			else
			{
				// On failure the caller's callback is never run; the player can only restart from
				// the intro.
				NETWORK_FAILURE();
			}
		});
	}

	/// <summary> Tells the player the connection failed; OK restarts from the intro. </summary>
	public void NETWORK_FAILURE()
	{
		// Only the OK action does anything; it forces the scene state back to Intro. The second
		// action is null.
		SystemPopupInfo info = new SystemPopupInfo(StringConstants.StringConst.NetworkError, StringConstants.StringConst.NetworkReconnetion,
		                                           () => SingletonGameObjectBase<SceneManager>.Instance.AbsoluteChangeState(SceneType.Intro),
		                                           null, UISystemPopUp.ButtonTextCode.OK);
		UISystemPopUp.Show(info, false);
	}

	/// <summary>
	/// The version reply: "connect" [state, market URL, notice], "access" [protocol URL, cheat URL,
	/// CDN URL], "environment" [season, weather], "event" [image URL, pages, codes], "version".
	/// </summary>
	private class VersionProtocol : ProtocolBase
	{
		public override void Process(Dictionary<string, object> receivedData)
		{
			base.Process(receivedData);

			// When the reply has no data field, the method returns and every stored version value
			// stays as it was.
			Dictionary<string, object> dataField = ProtocolUtil.GetProtocolDataField(receivedData, "Version reply without data");
			if (dataField == null)
			{
				return;
			}

			VersionInfo versionInfo = SingletonBase<GameInfo>.Instance._versionInfo;
			// The `as` cast gives null for a missing or non-list entry, and that null is passed on
			// to SetConnect.
			versionInfo.SetConnect(dataField.ContainsKey("connect") ? dataField["connect"] as ArrayList : null);

			ArrayList access = dataField.ContainsKey("access") ? dataField["access"] as ArrayList : null;
			// Fewer than three entries leaves the stored addresses unchanged; for example, a
			// two-entry list is skipped entirely.
			if (access != null && access.Count >= 3)
			{
				// Each entry is converted with Convert.ToString, so the values are taken in the
				// order protocol URL, cheat URL, CDN URL.
				versionInfo.SetAccess(Convert.ToString(access[0]), Convert.ToString(access[1]), Convert.ToString(access[2]));
			}

			versionInfo.SetEnvironment(dataField.ContainsKey("environment") ? dataField["environment"] as ArrayList : null);
			versionInfo.SetEvent(dataField.ContainsKey("event") ? dataField["event"] as ArrayList : null);

			// A missing "version" key keeps the previously stored version.
			if (dataField.ContainsKey("version"))
			{
				versionInfo.SetVersion(Convert.ToString(dataField["version"]));
			}
		}
	}
}
