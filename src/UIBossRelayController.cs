/*
 * Holds the state and flow of the boss relay mode screen: setters fill in the rank lists, the
 * player's own rank, the remaining days and any pending last-season reward, and the controller
 * sends server requests and shows popups from that state. EnterBossRelay asks the server for relay
 * information, opens the relay UI on success and then shows a pending season reward once.
 * StartBossRelay checks free inventory space and asks for confirmation before it changes scene.
 * When no ticket is left, it goes to the purchase flow instead, which prices a ticket from
 * data-table values and the purchase count and checks gems before asking the server. Ticket state
 * is read fresh from the hero's mode tickets each time.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UIBossRelayController
{
	#region proerty
	public UIBossRelay _UIBossRelay { get; private set; }
	public List<ModeRankInfo> _LeagueRankInfoList { get; private set; }
	public List<ModeRankInfo> _FriendRankInfoList { get; private set; }
	public List<ModeGuildRankInfo> _GuildRankInfoList { get; private set; }
	public RelayRewardInfo _MyRankInfo { get; private set; }
	public ModeGuildRewardInfo _MyGuildRankInfo { get; private set; }

	// reward
	private bool _isSeasonReward = false;
	public UILastSeasonReward _UISeasonReward { get; private set; }
	public LastSeasonInfo _SeasonInfo { get; private set; }
	public UILastSeasonReward.SeasonReward _SeasonReward { get; private set; }
	public List<ModeRankInfo> _SeasonRankerList { get; private set; }

	public int _RemainDay { get; private set; }
	public bool _IsPromotionLeague { get; private set; }

	/// <summary>
	/// True while tickets used are below the limit, e.g. count 5 with limit 5 gives false, so
	/// StartBossRelay offers a ticket purchase instead.
	/// </summary>
	public bool _IsStartBossRelay { 
		get {
			Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
			ModeTicketInfo ticketInfo = hero._Info._ModeTickets[ModeTicketInfo.TicketType.BossRelay];
			return ticketInfo._TicketCount < ticketInfo._TicketLimit;
		}
	}

	/// <summary>
	/// Same comparison as above on purchases, which decides whether CheckPurchaseTicket offers a
	/// purchase or shows the other popup.
	/// </summary>
	public bool _IsPurchaseTicket { 
		get {
			Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
			ModeTicketInfo ticketInfo = hero._Info._ModeTickets[ModeTicketInfo.TicketType.BossRelay];
			return ticketInfo._PurchaseCount < ticketInfo._PurchaseLimit;
		}
	}
	#endregion

	#region logic
	public void SetLeagueRankInfoList(List<ModeRankInfo> leagueRankInfoList) {
		_LeagueRankInfoList = leagueRankInfoList;
	}

	public void SetFriendRankInfoList(List<ModeRankInfo> friendRankInfoList) {
		_FriendRankInfoList = friendRankInfoList;
	}

	public void SetGuildRankInfoList(List<ModeGuildRankInfo> guildRankInfoList) {
		_GuildRankInfoList = guildRankInfoList;
	}

	public void SetMyRankInfoList(RelayRewardInfo myRankInfoList) {
		_MyRankInfo = myRankInfoList;
	}

	public void SetRemainDay(int remainDay) {
		_RemainDay = remainDay;
	}
	public void SetPromotionLeague(bool isPromotionLeague) {
		_IsPromotionLeague = isPromotionLeague;
	}

	/// <summary>
	/// Only stores the reward and raises the pending flag. It must run before RewardProcess for the
	/// popup to appear.
	/// </summary>
	public void SetLastSeasonReward(LastSeasonInfo seasonInfo, UILastSeasonReward.SeasonReward seasonReward, List<ModeRankInfo> rankerList) {
		_isSeasonReward = true;
		_SeasonInfo = seasonInfo;
		_SeasonReward = seasonReward;
		_SeasonRankerList = rankerList;
	}

	/// <summary>
	/// The UI is created only after a successful response, so a failed request leaves _UIBossRelay
	/// unchanged and RewardProcess is not reached.
	/// </summary>
	public void EnterBossRelay() {
		ProtocolManager.Instance.modeProtocol.RequestInformBossRelays(
			delegate(bool isSuccess) {
				if(isSuccess == true) {
					_UIBossRelay = UIBossRelay.Create(null);

					RewardProcess();
				}
			});
	}

	public void RewardProcess() {
		if(_isSeasonReward == true) {
			_UISeasonReward = UILastSeasonReward.Create(UILastSeasonReward.RewardType.Normal);
			_UISeasonReward.SetMyInfo(ModeInfoManager.ModeType.BossRelay, _SeasonInfo._myRank, _SeasonInfo._myScore);
			_UISeasonReward.SetReward(_SeasonReward);
			_UISeasonReward.SetRanker(_SeasonRankerList);
			// Clearing the flag makes each SetLastSeasonReward call show the reward popup at most
			// once.
			_isSeasonReward = false;
		}
	}

	/// <summary>
	/// Inventory checks run in order. The equip shortage is reported first, even when piece or
	/// normal slots are also short.
	/// </summary>
	public void StartBossRelay() {
		if(_IsStartBossRelay == true) {
			CharacterInventory characterInventory = SingletonBase<ItemManager>.Instance.GetInventory<CharacterInventory>(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
			int remainEquipSlotCount = characterInventory.GetRemainItemSlotCount(InventoryCategory.Equip);
			int remainPieceSlotCount = characterInventory.GetRemainItemSlotCount(InventoryCategory.Piece);
			int remainNormalSlotCount = characterInventory.GetRemainItemSlotCount(InventoryCategory.Normal);
			int maxPocketCount = SingletonGameObjectBase<ModeBossRelayManager>.Instance._MaxPocketCount;
			// Each category needs at least _MaxPocketCount free slots. For example, with a maximum
			// of 4, an equip category with 3 free slots shows this popup and the run is not
			// offered.
			if(remainEquipSlotCount < maxPocketCount) {
				UISystemPopUp.Show(new SystemPopupInfo(920833106, null, UISystemPopUp.ButtonTextCode.OK), false);
			}
			else if(remainPieceSlotCount < maxPocketCount || remainNormalSlotCount < maxPocketCount) {
				UISystemPopUp.Show(new SystemPopupInfo(920833107, null, UISystemPopUp.ButtonTextCode.OK), false);
			}
			else {
				UISystemPopUp.Show(new SystemPopupInfo(920101023, 
					delegate() {
						ProtocolManager.Instance.modeProtocol.RequestStartBossRelay (
							delegate(bool isSuccess) {
								if(isSuccess == true) {
									SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.ModeBossRelay);
								}
							});
					}, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null), false);

				// This runs as soon as the confirmation popup is shown, not when the player
				// confirms, so fight info is cleared even if the player then cancels.
				SingletonGameObjectBase<FightInfoManager>.Instance.Clean();
			}
		}
		else {
			CheckPurchaseTicket();
		}
	}

	/// <summary>
	/// The result popup is built from data the manager holds after the server replies, not from the
	/// arguments passed here.
	/// </summary>
	public void EndBossRelay(int monsterKillCount, ArrayList hpRemainMonsterArr) {
		ProtocolManager.Instance.modeProtocol.RequestResultBossRelay(monsterKillCount, hpRemainMonsterArr, 
		    delegate(bool isSuccess) {
				if(isSuccess == true) {
					BossRelayResult bossRelayResult = SingletonGameObjectBase<ModeBossRelayManager>.Instance._BossRelayResult;
					// With no pockets, the error is logged and no result UI is created.
					if(bossRelayResult._Pockets == null) {
						Debug.LogError("pockets == null");
						return;
					}

					UIModeResultBossRelay.Create(bossRelayResult._Pockets, null);
				}
			});
	}

	/// <summary>
	/// Does nothing visible when the relay UI was never created, even if the request succeeds.
	/// </summary>
	public void RefreshBossRelay() {
		ProtocolManager.Instance.modeProtocol.RequestInformBossRelays(
			delegate(bool isSuccess) {
				if(isSuccess == true && _UIBossRelay != null) {
					_UIBossRelay.Refresh();
					UISystemFadeOutPopUp.Confirm(920833003, null, new string[0]);
				}
			});
	}

	/// <summary>
	/// Both ticket values are read again here, so the price reflects the current purchase count.
	/// </summary>
	private void CheckPurchaseTicket() {
		if(_IsPurchaseTicket == true) {
			int purchaseCount = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._ModeTickets[ModeTicketInfo.TicketType.BossRelay]._PurchaseCount;
			int purchaseMaxCount = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._ModeTickets[ModeTicketInfo.TicketType.BossRelay]._PurchaseLimit;
			int baseCash = Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800303203, "value"));
			int increaseCash = Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800303204, "value"));
			// The extra cost rises every two purchases. Purchase counts 0 and 1 cost baseCash,
			// counts 2 and 3 cost baseCash + increaseCash, and count 4 costs baseCash + 2 ×
			// increaseCash.
			int purchaseCash = baseCash + increaseCash * Mathf.FloorToInt(Convert.ToSingle(purchaseCount) * 0.5f);

            // Format arguments for the popup text are the price, the purchases left and the
            // purchase limit.
            string[] format = new string[] { purchaseCash.ToString(),
                                                (purchaseMaxCount - purchaseCount).ToString(), 
                                                purchaseMaxCount.ToString()};
			UISystemPopUp.Show(new SystemPopupInfo(920837001, 
				delegate() {
					// The price is captured when the popup is shown and passed on to the gem check
					// on confirmation.
					CheckPurchaseTicketByCash(purchaseCash);
				}, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, format), false);
		}
		else {
			UISystemPopUp.Show(new SystemPopupInfo(920837002, 
				delegate() {
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.Vip, null, null, -1);
				}, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null), false);
		}
	}

	/// <summary>
	/// The gem balance is checked on the client before the request is sent. On success, the price
	/// is subtracted from the local balance and the property display is refreshed.
	/// </summary>
	private void CheckPurchaseTicketByCash(int purchaseCash) {
		if(SingletonBase<GameInfo>.Instance._userInfo._Gem._Value >= purchaseCash) {
			ProtocolManager.Instance.modeProtocol.RequestPurchaseBossRelayTicket(
				delegate(bool isSuccess) {
					if(isSuccess == true) {
						UISystemFadeOutPopUp.Confirm(920837011, null, new string[0]);
						// The refresh request is sent before the local gem change below, so it
						// runs alongside the balance update.
						RefreshBossRelay();

						int value = SingletonBase<GameInfo>.Instance._userInfo._Gem._Value;
						SingletonBase<GameInfo>.Instance._userInfo.SetGem(value - purchaseCash);
						SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
					}
				});
		}
		else {
			// With too few gems, confirming opens the gem shop and closes the default system popup
			// container.
			UISystemPopUp.ShowNotEnoughGem(
				delegate() {
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GemShop, null, null, -1);
					SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UISystemPopUp.GetDefaultName(), null);
				});
		}
	}
	#endregion

	#region class
	/// <summary>
	/// Immutable pair holding the player's rank and score from the last season, used by
	/// RewardProcess to fill in the reward popup.
	/// </summary>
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
