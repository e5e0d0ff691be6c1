/*
 * Drives the daily shop screen: a tab bar selects a shop type, and each tab change asks the server
 * for that shop's stock. A successful reply rebuilds the scrolling slot list, the currency
 * counters and the per-tab new badges through SetShopData. Tab index i always pairs with shop type
 * i+1. _currentData holds the last fetched shop and feeds both the per-frame refresh countdown in
 * Update and the paid refresh flow in OnClickRenewal. Setup and everything after it rely on the
 * tab, list and property widgets that SetChild looks up.
 */
using OBTARIX;
using Holoville.HOTween;
using Holoville.HOTween.Plugins.Core;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIDailyShop : UIContainerBase
{
	/// <summary>
	/// Counter groups, one for each index below PROPERTY_MAX, each holding a parent transform, an
	/// icon and a value text.
	/// </summary>
	private GroupProperty[] _property;

	/// <summary>
	/// Sizes _property and every loop over it. SetChild looks up children named _imgProperty_0 up
	/// to _imgProperty_(PROPERTY_MAX-1), so raising this value needs matching children in the
	/// prefab.
	/// </summary>
	public readonly int PROPERTY_MAX = 2;

	protected UICommonBase _commonTitle;

	/// <summary>
	/// Slots are created on demand and kept. Surplus slots are only deactivated, so this list never
	/// shrinks.
	/// </summary>
	private List<UIDailyShopSlotBase> _listSlot = new List<UIDailyShopSlotBase>();

	private UIScrollList _scr;

	private UITabButton _tab;

	private UIButton _btnRefresh;

	private UIText _txtRefreshTime;

	private DailyShopData _currentData;

	/// <summary>
	/// Cleared while an automatic re-fetch after the countdown expires is in flight, so Update
	/// stops sending a request on every frame until the reply succeeds.
	/// </summary>
	private bool _refresh = true;

	public UIDailyShop()
	{
	}

	public static string GetDefaultName()
	{
		return "UIDailyShop";
	}

	public static UIDailyShop Create(DailyShopManager.eSHOP_TYPE t = DailyShopManager.eSHOP_TYPE.None)
	{
		UIDailyShop ui = UIContainerBase.Create<UIDailyShop>(UIDailyShop.GetDefaultName(), 568321, false);
		ui.Setup(t);
		return ui;
	}

	protected override void CloseProccess()
	{
		base.CloseProccess();
		// The title bar is a separate UI created in Setup. It has to be closed here, or it stays
		// on screen after the shop goes away.
		if (this._commonTitle != null)
		{
			this._commonTitle.Close();
		}
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(this._name, null);
	}

	protected override void SetActivatedInputBack()
	{
		base._IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		this.Close();
	}

	protected override void _Awake()
	{
		base.BackStepUI();
	}

	protected override void SetChild()
	{
		base.SetChild();
		Transform bgTransform = UIContainerRoot.FindChildComponent<BTButton>(base.transform, "_imgBG").transform;
		Transform subBgTransform = UIContainerRoot.FindChildComponent<BTButton>(bgTransform, "_imgSubBG").transform;
		Transform timeTransform = UIContainerRoot.FindChildComponent<Transform>(subBgTransform, "_time");
		this._txtRefreshTime = UIContainerRoot.FindChildComponent<UIText>(timeTransform, "_txtRefreshTime");
		this._btnRefresh = UIContainerRoot.SetInputDelegate<UIButton>(timeTransform, "_btnReset", new EZInputDelegate(this.OnClickRenewal));
		this._tab = UIContainerRoot.FindChildComponent<UITabButton>(subBgTransform, "_tab");
		this._scr = UIContainerRoot.FindChildComponent<UIScrollList>(subBgTransform, "_scrList");
		this._property = new GroupProperty[this.PROPERTY_MAX];
		for (int i = 0; i < this.PROPERTY_MAX; i++)
		{
			this._property[i] = new GroupProperty();
			this._property[i]._group = UIContainerRoot.FindChildComponent<PackedSprite>(subBgTransform, "_imgProperty_" + i).transform;
			this._property[i]._imgIcon = UIContainerRoot.FindChildComponent<PackedSprite>(this._property[i]._group, "_imgIcon");
			this._property[i]._txtValue = UIContainerRoot.FindChildComponent<UIText>(this._property[i]._group, "_txtValue");
		}
	}

	public void Setup(DailyShopManager.eSHOP_TYPE t)
	{
		base.Open();
		// The title bar is created once and reused on later Setup calls.
		if (this._commonTitle == null)
		{
			this._commonTitle = UICommonBase.Create(UIConstants.TitleUI.UIDailyShop, UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.Stamina, UIConstants.Property.None, null);
		}
		// Without a tab bar nothing is selected, so no data is requested.
		if (this._tab == null)
		{
			return;
		}
		this._tab.SetCmdChangeTab(new EZInputDelegate(this.OnChangeTab));
		// A shop type whose integer value is 0 picks the first tab with an active new badge, or
		// tab 0 if there is none. Any other value v opens tab v-1; for example, value 3 opens tab
		// 2.
		int tabIndex = (int)t;
		if (tabIndex == 0)
		{
			tabIndex = this.GetNBadgeTab();
		}
		else
		{
			tabIndex--;
		}
		this._tab.ChangeTab(tabIndex);
	}

	private int GetNBadgeTab()
	{
		// Tab i maps to shop type i+1, so the first tab whose shop has its badge set wins. Returns
		// 0 when no badge is set.
		for (int i = 0; i < this._tab.GetTabCount(); i++)
		{
			if (SingletonGameObjectBase<DailyShopManager>.Instance.GetNBadgeState((DailyShopManager.eSHOP_TYPE)(i + 1)))
			{
				return i;
			}
		}
		return 0;
	}

	private void SetNBadge()
	{
		if (this._tab == null)
		{
			return;
		}
		for (int i = 0; i < this._tab.GetTabCount(); i++)
		{
			// Reuses a badge already parented under the tab button and creates one only the first
			// time, so repeated refreshes don't stack badges.
			UIImgNewBadge badge = UIContainerRoot.FindChildComponent<UIImgNewBadge>(this._tab.GetTabBtn(i).transform, "UIImgNewBadge");
			if (badge == null)
			{
				badge = UIImgNewBadge.Create(this._tab.GetTabBtn(i).transform, new Vector3(-50f, 40f, -10f), UIImgNewBadge.eBADGE_IMG_KEY.NBadge);
			}
			badge.Enable(SingletonGameObjectBase<DailyShopManager>.Instance.GetNBadgeState((DailyShopManager.eSHOP_TYPE)(i + 1)));
		}
	}

	private void OnChangeTab(ref POINTER_INFO ptr)
	{
		int selectTab = this._tab.GetSelectTab();
		// A negative index means no tab is selected, and nothing is requested.
		if (selectTab < 0)
		{
			return;
		}
		// The server reply updates DailyShopManager, and the list is rebuilt from it only on
		// success.
		ProtocolManager.Instance.dailyShopProtocol.ReqInform(selectTab + 1, delegate(bool res)
		{
			if (!res)
			{
				return;
			}
			this.SetShopData();
		});
	}

	/// <summary>
	/// Lays the items out in two rows per slot. Top row i holds item i and bottom row i holds item
	/// slotCount + i, so the list is split into a front half and a back half.
	/// </summary>
	public void SetShopData()
	{
		if (this._scr == null)
		{
			return;
		}
		int selectTab = this._tab.GetSelectTab();
		if (selectTab < 0)
		{
			return;
		}
		DailyShopData data = SingletonGameObjectBase<DailyShopManager>.Instance.GetData((DailyShopManager.eSHOP_TYPE)(selectTab + 1));
		this._currentData = data;
		if (this._currentData == null)
		{
			return;
		}
		// count is the pool size before this call, and slotCount is the item count halved and
		// rounded up. For example, 5 items give 5/2 = 2, plus 1 for the odd item, so 3 slots. Slot
		// 0 shows items 0 and 3, slot 1 shows items 1 and 4, and slot 2 shows item 2 with its
		// bottom half disabled, because index 5 is past the end. Zero items give 0 slots.
		int count = this._listSlot.Count;
		int slotCount = data._data.Count;
		if (slotCount > 0)
		{
			slotCount /= 2;
			if (data._data.Count % 2 != 0)
			{
				slotCount++;
			}
		}
		int bottomIndex = 0;
		for (int i = 0; i < slotCount; i++)
		{
			if (i >= count)
			{
				UIDailyShopSlotRoot slotRoot = UIDailyShopSlotRoot.Create(this._scr);
				UIDailyShopSlotBase item = slotRoot._itemSlot;
				this._listSlot.Add(item);
			}
			// Reactivated because an earlier tab with fewer items may have hidden this slot.
			this._listSlot[i].SetActive(true);
			this._listSlot[i].SetDataTopCont(data._data[i], selectTab);
			bottomIndex = slotCount + i;
			if (bottomIndex < data._data.Count)
			{
				this._listSlot[i].SetDataBottomCont(data._data[bottomIndex], selectTab);
			}
			else
			{
				this._listSlot[i].DisableSlot(UIDailyShopSlotBase.eCONTAINER_TYPE.BOTTOM);
			}
		}
		this.SetProperty((DailyShopManager.eSHOP_TYPE)(selectTab + 1));
		this.SetNBadge();
		// When the pool has just grown, there are no surplus slots to hide.
		if (count < slotCount)
		{
			return;
		}
		for (int j = slotCount; j < count; j++)
		{
			this._listSlot[j].SetActive(false);
		}
	}

	public void SetProperty(DailyShopManager.eSHOP_TYPE t)
	{
		// All counters are hidden first, so shops that fill one counter or none never show a value
		// left over from the previous tab.
		for (int i = 0; i < this.PROPERTY_MAX; i++)
		{
			this._property[i].Disable();
		}
		switch (t)
		{
		case DailyShopManager.eSHOP_TYPE.Luxury:
			// Luxury only sends the "EnterLuxuryShop" retention call and shows no counters.
			SingletonGameObjectBase<IgaworksManager>.Instance.AdBrix_Retention("EnterLuxuryShop");
			return;
		case DailyShopManager.eSHOP_TYPE.Alchemy:
		{
			int fairyPowder = SingletonGameObjectBase<DailyShopManager>.Instance.GetMyProperty(Constants.RewardType.FairyPowder);
			int luxuryFairyPowder = SingletonGameObjectBase<DailyShopManager>.Instance.GetMyProperty(Constants.RewardType.LuxuryFairyPowder);
			// The first argument of SetData is fixed for each shop type. The second is the
			// player's amount, read from DailyShopManager.
			this._property[0].SetData(4, fairyPowder);
			this._property[1].SetData(5, luxuryFairyPowder);
			return;
		}
		case DailyShopManager.eSHOP_TYPE.SyncPvp:
		{
			int pvpCoin = SingletonGameObjectBase<DailyShopManager>.Instance.GetMyProperty(Constants.RewardType.PVPCoin);
			this._property[0].SetData(6, pvpCoin);
			return;
		}
		case DailyShopManager.eSHOP_TYPE.ASyncPvp:
		{
			int asyncPvpCoin = SingletonGameObjectBase<DailyShopManager>.Instance.GetMyProperty(Constants.RewardType.AsyncPVPCoin);
			this._property[0].SetData(7, asyncPvpCoin);
			return;
		}
		case DailyShopManager.eSHOP_TYPE.Friend:
		{
			int friendPoint = SingletonGameObjectBase<DailyShopManager>.Instance.GetMyProperty(Constants.RewardType.FriendPoint);
			this._property[0].SetData(9, friendPoint);
			return;
		}
		case DailyShopManager.eSHOP_TYPE.Guild:
		{
			int guildCoin = SingletonGameObjectBase<DailyShopManager>.Instance.GetMyProperty(Constants.RewardType.GuildCoin);
			this._property[0].SetData(8, guildCoin);
			return;
		}
		default:
			return;
		}
	}

	private void UpdateRefreshTime()
	{
		// The server's remaining seconds are counted from the realtime mark at which they were
		// received. Once that deadline has passed, it is treated as no time remaining.
		float endTime = this._currentData._remain + this._currentData._remainStartTime;
		if (endTime <= Time.realtimeSinceStartup)
		{
			endTime = Time.realtimeSinceStartup;
		}
		// Convert.ToInt32 rounds the float to the nearest whole second, with ties going to even,
		// rather than truncating.
		int remainSeconds = Convert.ToInt32(endTime - Time.realtimeSinceStartup);
		if (remainSeconds <= 0)
		{
			remainSeconds = 0;
			// Pausing Update here limits the re-fetch to one request. _refresh is restored only in
			// the success callback, after SetShopData.
			this._refresh = false;
			int selectTab = this._tab.GetSelectTab();
			ProtocolManager.Instance.dailyShopProtocol.ReqInform(selectTab + 1, delegate(bool res)
			{
				if (!res)
				{
					return;
				}
				this.SetShopData();
				this._refresh = true;
			});
		}
		StringBuilder stringBuilder = new StringBuilder();
		// Formats the time as hh:mm:ss; for example, 3725 seconds gives 01:02:05. Hours are not
		// wrapped, so 90000 seconds shows 25:00:00.
		stringBuilder.Append((remainSeconds / 3600).ToString("00"));
		stringBuilder.Append(":");
		stringBuilder.Append((remainSeconds % 3600 / 60).ToString("00"));
		stringBuilder.Append(":");
		stringBuilder.Append((remainSeconds % 60).ToString("00"));
		this._txtRefreshTime.Text = stringBuilder.ToString();
		stringBuilder.Length = 0;
	}

	public void Update()
	{
		// There is nothing to count down until SetShopData has stored shop data.
		if (this._currentData == null)
		{
			return;
		}
		if (!this._refresh)
		{
			return;
		}
		this.UpdateRefreshTime();
	}

	public void OnEnable()
	{
		// Rebuilds from whatever DailyShopManager already holds for the selected tab. It returns
		// early if no tab is selected or no data exists yet.
		this.SetShopData();
	}

	private void OnClickRenewal(ref POINTER_INFO ptr)
	{
		// Only a tap proceeds; other pointer events on the button are ignored.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		// At the renewal limit no refresh is offered. The popup's confirm action opens the Vip
		// content instead.
		if (this._currentData._renew >= this._currentData._renewLimit)
		{
			SystemPopupInfo popupInfo = new SystemPopupInfo(920836001, delegate
			{
				SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.Vip, null, null, new object[]
				{
					-1
				});
			}, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null);
			UISystemPopUp.Show(popupInfo, false);
			return;
		}
		int curTab = this._tab.GetSelectTab() + 1;
		// The gem cost depends on the shop type and on how many renewals have been used so far.
		float needGem = SingletonGameObjectBase<DailyShopManager>.Instance.GetRefreshGem((DailyShopManager.eSHOP_TYPE)curTab, this._currentData._renew);
		int remainRenewCount = this._currentData._renewLimit - this._currentData._renew;
		int shopNameIndex = curTab;
		// Tab value 5 uses offset 6 for its title key, so its key becomes 920254706 rather than
		// 920254705.
		if (curTab == 5)
		{
			shopNameIndex++;
		}
		string ment = LocalizationUtil.GetMent(920254700 + shopNameIndex);
		// Fills the body text's placeholders, in order, with the cost, the shop title, the
		// renewals left and the limit.
		string bodyText = GameUtil.InsertName(LocalizationUtil.GetMent(920842008), new string[]
		{
			needGem.ToString(),
			ment,
			remainRenewCount.ToString(),
			this._currentData._renewLimit.ToString()
		});
		SystemPopupInfo refreshPopupInfo = new SystemPopupInfo(ment, bodyText, delegate
		{
			// The gem check runs only when the player confirms, against the live gem value at that
			// moment. If the player has too few gems, a not-enough-gem popup leading to the gem
			// shop is shown and no request is sent.
			if (needGem > SingletonBase<GameInfo>.Instance._userInfo._Gem._Value)
			{
				UISystemPopUp.ShowNotEnoughGem(new System.Action(UICashShop.PopupGemShop));
				return;
			}
			// The current shop index is stored on the manager before the refresh request is sent.
			// A successful reply rebuilds the list.
			SingletonGameObjectBase<DailyShopManager>.Instance.SetCurShopIdx(curTab);
			ProtocolManager.Instance.dailyShopProtocol.ReqRefresh(curTab, delegate(bool res)
			{
				if (!res)
				{
					return;
				}
				this.SetShopData();
			});
		}, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null, -1, 0, null);
		UISystemPopUp.Show(refreshPopupInfo, false);
	}
}
