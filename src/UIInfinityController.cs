using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Keeps the infinity tower's rankings, start round, remaining days and last-season reward as the
/// server sends them (ModeProtocol), and runs the mode: EnterInfinity opens its screen, StartInfinity
/// spends a ticket (or offers to buy one) and starts the mode scene, EndInfinity sends the result.
/// </summary>
public class UIInfinityController
{
	#region proerty
	public UIInfinity _UIInfinity { get; private set; }
	public List<ModeRankInfo> _LeagueRankInfoList { get; private set; }
	public List<ModeRankInfo> _FriendRankInfoList { get; private set; }
	public List<ModeGuildRankInfo> _GuildRankInfoList { get; private set; }
	public InfinityRewardInfo _MyRankInfo { get; private set; }

	// reward
	private bool _isSeasonReward = false;
	public UILastSeasonReward _UISeasonReward { get; private set; }
	public LastSeasonInfo _SeasonInfo { get; private set; }
	public UILastSeasonReward.SeasonReward _SeasonReward { get; private set; }
	public List<ModeRankInfo> _SeasonRankerList { get; private set; }

	public int _StartRound { get; private set; }
	public int _RemainDay { get; private set; }

	public bool _IsStartInfinity {
		get {
			ModeTicketInfo ticketInfo = GetTicketInfo();
			return ticketInfo._TicketCount < ticketInfo._TicketLimit;
		}
	}

	public bool _IsPurchaseTicket {
		get {
			ModeTicketInfo ticketInfo = GetTicketInfo();
			return ticketInfo._PurchaseCount < ticketInfo._PurchaseLimit;
		}
	}
	#endregion

	#region logic
	private ModeTicketInfo GetTicketInfo() {
		HeroInfo hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
		return hero._Info._ModeTickets[ModeTicketInfo.TicketType.Infinity];
	}

	public void SetLeagueRankInfoList(List<ModeRankInfo> leagueRankInfoList) {
		_LeagueRankInfoList = leagueRankInfoList;
	}

	public void SetFriendRankInfoList(List<ModeRankInfo> friendRankInfoList) {
		_FriendRankInfoList = friendRankInfoList;
	}

	public void SetGuildRankInfoList(List<ModeGuildRankInfo> guildRankInfoList) {
		_GuildRankInfoList = guildRankInfoList;
	}

	public void SetMyRankInfoList(InfinityRewardInfo myRankInfo) {
		_MyRankInfo = myRankInfo;
	}

	public void SetStartRound(int startRound) {
		_StartRound = startRound;
	}

	public void SetRemainDay(int remainDay) {
		_RemainDay = remainDay;
	}

	/// <summary>
	/// Queues last season's reward; RewardProcess shows it once the mode screen is open.
	/// </summary>
	public void SetLastSeasonReward(LastSeasonInfo seasonInfo, UILastSeasonReward.SeasonReward seasonReward, List<ModeRankInfo> rankerList) {
		_isSeasonReward = true;
		_SeasonInfo = seasonInfo;
		_SeasonReward = seasonReward;
		_SeasonRankerList = rankerList;
	}

	/// <summary>
	/// Asks the server for the tower's state and opens the tower's screen with it.
	/// </summary>
	public void EnterInfinity() {
		ProtocolManager.Instance.modeProtocol.RequestInformInfinites(
			delegate(bool isSuccess) {
				if(isSuccess == true) {
					_UIInfinity = UIInfinity.Create(null);
					RewardProcess();
				}
			});
	}

	public void RewardProcess() {
		if(_isSeasonReward == true) {
			_UISeasonReward = UILastSeasonReward.Create(UILastSeasonReward.RewardType.Normal);
			_UISeasonReward.SetMyInfo(ModeInfoManager.ModeType.Infinity, _SeasonInfo._myRank, _SeasonInfo._myScore);
			_UISeasonReward.SetReward(_SeasonReward);
			_UISeasonReward.SetRanker(_SeasonRankerList);
			// Shown once per season reward received.
			_isSeasonReward = false;
		}
	}

	/// <summary>
	/// Starts a run after the player confirms, when a ticket is left; else offers to buy one.
	/// </summary>
	public void StartInfinity() {
		if(_IsStartInfinity == true) {
			UISystemPopUp.Show(new SystemPopupInfo(920101023,
				delegate() {
					ProtocolManager.Instance.modeProtocol.RequestStartInfinite(
						delegate(bool isSuccess) {
							if(isSuccess == true) {
								SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.ModeInfinity);
							}
						});
				}, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null), false);

			SingletonGameObjectBase<FightInfoManager>.Instance.Clean();
		}
		else {
			CheckPurchaseTicket();
		}
	}

	/// <summary>
	/// Sends the rounds reached and the monsters killed of the run.
	/// </summary>
	public void EndInfinity(Action<bool> afterEvent) {
		ModeInfinityManager manager = SingletonGameObjectBase<ModeInfinityManager>.Instance;
		ProtocolManager.Instance.modeProtocol.RequestResultInfinite(manager.GetCurRound(), manager.GetMonsterKillCount(), afterEvent);
	}

	public void RefreshInfinity() {
		ProtocolManager.Instance.modeProtocol.RequestInformInfinites(
			delegate(bool isSuccess) {
				if(isSuccess == true && _UIInfinity != null) {
					_UIInfinity.Refresh();
				}
			});
	}

	/// <summary>
	/// With purchases left, offers a ticket (the server takes its price and answers); else offers
	/// the VIP contents that raise the limit.
	/// </summary>
	private void CheckPurchaseTicket() {
		ModeTicketInfo ticketInfo = GetTicketInfo();
		if(_IsPurchaseTicket == true) {
			string[] format = new string[] { string.Empty,
				(ticketInfo._PurchaseLimit - ticketInfo._PurchaseCount).ToString(),
				ticketInfo._PurchaseLimit.ToString() };
			UISystemPopUp.Show(new SystemPopupInfo(920837001,
				delegate() {
					ProtocolManager.Instance.modeProtocol.RequestPurchaseInfinityTicket(
						delegate(bool isSuccess) {
							if(isSuccess == true) {
								UISystemFadeOutPopUp.Confirm(920837011, null, new string[0]);
								RefreshInfinity();
								SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
							}
						});
				}, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, format), false);
		}
		else {
			UISystemPopUp.Show(new SystemPopupInfo(920837002,
				delegate() {
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.Vip, null, null, -1);
				}, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null), false);
		}
	}
	#endregion

	#region class
	public class LastSeasonInfo {
		public LastSeasonInfo(int myRank, int myScore) {
			_myRank = myRank;
			_myScore = myScore;
		}

		public int _myRank { get; private set; }
		public int _myScore { get; private set; }
	}
	#endregion
}
