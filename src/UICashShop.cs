/*
 * Runs a tabbed in-game shop window with six tabs: gems, gold, runes, equipment, consumables and
 * pets. The static Create methods either reuse the one existing container or build a new one.
 * Setup or ReSetup then calls SwitchTab, which loads the tab's product list from
 * ProductListManager, requesting it first if it is not cached. OpenTab then rebuilds the scroll
 * list from products the hero's level allows, ordered by sort_order, and updates the notice and
 * tab states. Tab clicks, Refresh and purchase completion all return to SwitchTab or OpenTab, and
 * _curTabType records which tab the list is showing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UICashShop : UIContainerBase
{
	/// <summary>
	/// The tab order here is also the index order of _tabs, of the click handlers wired in SetChild
	/// and of the localization codes in SetTabNames, so the values double as array indices.
	/// </summary>
	public enum CashShopTabType
	{
		Gem,
		Gold,
		Rune,
		EquipMent,
		Expend,
		Pet,
		End
	}

	public enum CashShopTabItemStartCode
	{
		Gem = 250210001,
		Gold = 250310001,
		Rune = 250410001,
		EquipMent = 250510001,
		Expend = 250810001,
		Pet = 250610001
	}

	/// <summary>
	/// Holds the widgets of one tab. _isLock is set only by SetLock, for tabs whose content is
	/// still level-locked.
	/// </summary>
	private struct CashShopTab
	{
		public PackedSprite _imgTab;

		public UIButton _btnTab;

		public SpriteText _txtTab;

		public PackedSprite _imgBadge;

		public bool _isLock;
	}

	/// <summary>
	/// These hold the same values SetChild writes as literals when it lays out the tabs, so a
	/// change here must also be made there.
	/// </summary>
	private const float TabStartX = -515f;

	private const float TabStepX = 163f;

	protected Transform _middleCenterContainer;

	protected BTButton _imgBg;

	protected UIScrollList _scrList;

	protected Transform _attributeContainer;

	protected SpriteText _txtLowerRightNotice;

	protected UIButton _btnLowerRightNotice;

	protected SpriteText _txtGachaLeftNotice;

	/// <summary>
	/// Has six entries, indexed by (int)CashShopTabType and filled in SetChild. SetTabEnable,
	/// SetTabSelect and SetTabDisable index it directly, so the tab type passed to them must be
	/// below 6.
	/// </summary>
	private UICashShop.CashShopTab[] _tabs;

	private UICommonBase _uiTitle;

	/// <summary>
	/// Runs after a purchase through BuyCashItem, after the shop has refreshed. Setup and ReSetup
	/// overwrite it on every open, including with null.
	/// </summary>
	private Action _buyAction;

	/// <summary>
	/// Set through SetCloseCallback and invoked at the end of CloseProccess, after this container
	/// has been destroyed.
	/// </summary>
	private Action _closeAction;

	/// <summary>
	/// Holds the mileage panel that OpenTab creates for the EquipMent and Pet tabs. OpenTab closes
	/// it before it builds the next tab.
	/// </summary>
	private UIContainerBase _attributeUI;

	/// <summary>
	/// Defaults to Gem (0) before the first OpenTab. It changes only inside OpenTab, after the list
	/// is built, so during an asynchronous product-list request it still names the previous tab.
	/// </summary>
	public UICashShop.CashShopTabType _curTabType
	{
		get;
		protected set;
	}

	public static string GetDefaultName()
	{
		return "UICashShop";
	}

	public static UICashShop.CashShopTabType GetDefaultTapType()
	{
		return UICashShop.CashShopTabType.Gem;
	}

	/// <summary>
	/// GetDefaultTapType always returns Gem, so as the code stands only the GemShop branch runs.
	/// The other branches route through ContentsExcuteManager by content type.
	/// </summary>
	public static void PopupCashShop()
	{
		UICashShop.CashShopTabType defaultTapType = UICashShop.GetDefaultTapType();
		switch (defaultTapType)
		{
		case UICashShop.CashShopTabType.EquipMent:
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GachaShop, null, null, new object[0]);
			break;
		case UICashShop.CashShopTabType.Expend:
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ConsumableItemShop, null, null, new object[0]);
			break;
		case UICashShop.CashShopTabType.Gem:
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GemShop, null, null, new object[0]);
			break;
		case UICashShop.CashShopTabType.Gold:
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GoldShop, null, null, new object[0]);
			break;
		case UICashShop.CashShopTabType.Pet:
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.SummonShop, null, null, new object[0]);
			break;
		case UICashShop.CashShopTabType.Rune:
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.BuyRun, null, null, new object[0]);
			break;
		}
	}

	public static void PopupGemShop()
	{
		SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GemShop, null, null, new object[0]);
	}

	public static void PopupGoldShop()
	{
		SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GoldShop, null, null, new object[0]);
	}

	/// <summary>
	/// Logs a retention event on every call, which the other two factory methods do not. An
	/// existing container is reused through ReSetup, which only reactivates it, rebuilds the title
	/// and switches tab. Tab names, badges and locks are computed only by Setup, when the container
	/// is first created.
	/// </summary>
	public static UICashShop Create(UICashShop.CashShopTabType tabType, Action buyAction = null)
	{
		SingletonGameObjectBase<IgaworksManager>.Instance.AdBrix_Retention("EnterCashShop");
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICashShop.GetDefaultName()))
		{
			UICashShop shop = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICashShop.GetDefaultName()) as UICashShop;
			shop.ReSetup(tabType, buyAction, true);
			return shop;
		}
		UICashShop newShop = UIContainerBase.Create<UICashShop>(UICashShop.GetDefaultName(), 351063, false, null);
		newShop.Setup(tabType, buyAction, true);
		return newShop;
	}

	/// <summary>
	/// Works like Create but without the gold and stamina title. CreateForBuyGem then limits the
	/// title to gems and disables every tab except Gem.
	/// </summary>
	public static UICashShop CreateForBuyGem(UICashShop.CashShopTabType tabType, Action buyAction = null)
	{
		UICashShop shop;
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICashShop.GetDefaultName()))
		{
			shop = (SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICashShop.GetDefaultName()) as UICashShop);
			shop.ReSetup(tabType, buyAction, false);
		}
		else
		{
			shop = UIContainerBase.Create<UICashShop>(UICashShop.GetDefaultName(), 351063, false, null);
			shop.Setup(tabType, buyAction, false);
		}
		// Runs after Setup or ReSetup because it overrides the tab states and title properties
		// they set.
		shop.CreateForBuyGem();
		return shop;
	}

	public static UICashShop CreateAndActiveSelectTabOnly(UICashShop.CashShopTabType tabType, Action buyAction = null)
	{
		UICashShop shop;
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICashShop.GetDefaultName()))
		{
			shop = (SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICashShop.GetDefaultName()) as UICashShop);
			shop.ReSetup(tabType, buyAction, false);
		}
		else
		{
			shop = UIContainerBase.Create<UICashShop>(UICashShop.GetDefaultName(), 351063, false, null);
			shop.Setup(tabType, buyAction, false);
		}
		// The title bar shows gems only, as for CreateForBuyGem, and only the requested tab stays
		// selected; every other tab is disabled.
		shop.CreateForBuyGem();
		if (tabType != UICashShop.CashShopTabType.Gem)
		{
			shop.SetTabDisable(UICashShop.CashShopTabType.Gem);
			shop.SetTabSelect(tabType);
		}
		return shop;
	}

	protected override void SetActivatedInputBack()
	{
		this._IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		this.Close();
	}

	/// <summary>
	/// Calls the base BackStepUI at wake-up.
	/// </summary>
	protected override void _Awake()
	{
		base.BackStepUI();
	}

	/// <summary>
	/// Looks up the child widgets by name and wires the tab and notice buttons. If
	/// _middleCenterContainer is missing, the method logs an error and returns, and every other
	/// field stays null.
	/// </summary>
	protected override void SetChild()
	{
		base.SetChild();
		this._middleCenterContainer = UIContainerRoot.FindChildComponent<Transform>(base.transform, "_middleCenterContainer");
		if (this._middleCenterContainer == null)
		{
			Debug.LogError("there is no _middleCenterContainer UI GameObject");
			return;
		}
		this._imgBg = UIContainerRoot.FindChildComponent<BTButton>(this._middleCenterContainer, "_imgBg");
		this._scrList = UIContainerRoot.FindChildComponent<UIScrollList>(this._imgBg.transform, "_scrList");
		this._attributeContainer = UIContainerRoot.FindChildComponent<Transform>(this._imgBg.transform, "_attributeContainer");
		this._txtLowerRightNotice = UIContainerRoot.FindChildComponent<SpriteText>(this._middleCenterContainer, "_txtLowerRightNotice");
		this._btnLowerRightNotice = UIContainerRoot.AddInputDelegate<UIButton>(this._txtLowerRightNotice.transform, "_btnLowerRightNotice", new EZInputDelegate(this.OnClickLowerRightNotice));
		this._txtGachaLeftNotice = UIContainerRoot.FindChildComponent<SpriteText>(this._middleCenterContainer, "_txtGachaLeftNotice");
		// Six tabs, one per CashShopTabType before End. Handler i must be the click method for tab
		// type i, because the loop pairs tabHandlers[i] with the child object named "_imgTab" + i.
		this._tabs = new UICashShop.CashShopTab[6];
		EZInputDelegate[] tabHandlers = new EZInputDelegate[]
		{
			new EZInputDelegate(this.OnClickGem),
			new EZInputDelegate(this.OnClickGold),
			new EZInputDelegate(this.OnClickRune),
			new EZInputDelegate(this.OnClickEquip),
			new EZInputDelegate(this.OnClickExpend),
			new EZInputDelegate(this.OnClickPet)
		};
		int tabIndex = 0;
		for (int i = 0; i < this._tabs.Length; i++)
		{
			this._tabs[i]._imgTab = UIContainerRoot.FindChildComponent<PackedSprite>(this._middleCenterContainer, "_imgTab" + i);
			this._tabs[i]._txtTab = UIContainerRoot.FindChildComponent<SpriteText>(this._tabs[i]._imgTab.transform, "_txtTab");
			this._tabs[i]._btnTab = UIContainerRoot.AddInputDelegate<UIButton>(this._tabs[i]._imgTab.transform, "_btnTab", tabHandlers[i]);
			this._tabs[i]._imgBadge = UIContainerRoot.FindChildComponent<PackedSprite>(this._tabs[i]._imgTab.transform, "_imgBadge");
			// Badges start hidden; SetBadge decides later which ones to show.
			if (this._tabs[i]._imgBadge != null)
			{
				this._tabs[i]._imgBadge.gameObject.SetActive(false);
			}
			if (this._tabs[i]._imgTab != null)
			{
				Vector3 localPosition = this._tabs[i]._imgTab.transform.localPosition;
				// Tabs are laid out left to right from x = -515 in steps of 163, keeping each
				// tab's y and z; for example tab 2 lands at -515 + 163*2 = -189. tabIndex always equals
				// i here.
				this._tabs[i]._imgTab.transform.localPosition = new Vector3(-515f + 163f * (float)tabIndex, localPosition.y, localPosition.z);
			}
			tabIndex++;
		}
	}

	/// <summary>
	/// Opening the window also asks PurchaseManager to query finished purchases.
	/// </summary>
	protected override void OpenProccess()
	{
		base.OpenProccess();
		SingletonGameObjectBase<PurchaseManager>.Instance.QueryPurchaseFinished();
	}

	/// <summary>
	/// Closes the title bar and any open black-market mileage panel, then destroys this container.
	/// A later Create therefore builds a fresh instance through Setup. The close callback runs
	/// last, after the destroy request.
	/// </summary>
	protected override void CloseProccess()
	{
		base.CloseProccess();
		if (this._uiTitle != null)
		{
			this._uiTitle.Close();
		}
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIBlackMarketMileage.GetDefaultName()))
		{
			SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIBlackMarketMileage.GetDefaultName()).Close();
		}
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(this._name, null);
		if (this._closeAction != null)
		{
			this._closeAction();
		}
	}

	/// <summary>
	/// The full first-time setup, called only on a new container. When isSetTitle is false, any
	/// existing title object is destroyed so the shop can show its own gem-only title through
	/// CreateForBuyGem.
	/// </summary>
	public void Setup(UICashShop.CashShopTabType tabType, Action buyAction, bool isSetTitle = true)
	{
		if (isSetTitle)
		{
			if (this._uiTitle == null)
			{
				this._uiTitle = UICommonBase.Create(UIConstants.TitleUI.UICashShop, UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.Stamina, UIConstants.Property.None, null);
			}
		}
		else if (this._uiTitle != null)
		{
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(this._uiTitle.gameObject, 0f);
			this._uiTitle = null;
		}
		SingletonGameObjectBase<IgaworksManager>.Instance.ShowPopup(IgaworksManager.eNOTICE_POPUP_TYPE.SHOP);
		this._buyAction = buyAction;
		UIContainerBase.SetAnchorPosition(this._middleCenterContainer, UIConstants.Anchor.Middle_Center);
		// SetLock must run after SetBadge, because it hides the badges of locked tabs. In the
		// other order, SetBadge could turn a badge back on for a tab that is locked.
		this.SetTabNames();
		this.SetBadge();
		this.SetLock();
		// SwitchTab may finish only after a server reply, so Open below can run before the list is
		// filled.
		this.SwitchTab(tabType, false);
		this.ExistUncompletedPurchase();
		base.Open();
	}

	/// <summary>
	/// The reuse path for an already existing container: it makes it active again but does not redo
	/// tab names, badges, locks or the anchor. The title here is built with HeroCoin in place of
	/// the None slot that Setup uses.
	/// </summary>
	public void ReSetup(UICashShop.CashShopTabType tabType, Action buyAction, bool isSetTitle = true)
	{
		base.gameObject.SetActive(true);
		if (isSetTitle)
		{
			if (this._uiTitle == null)
			{
				this._uiTitle = UICommonBase.Create(UIConstants.TitleUI.UICashShop, UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.HeroCoin, UIConstants.Property.Stamina, null);
			}
		}
		else if (this._uiTitle != null)
		{
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(this._uiTitle.gameObject, 0f);
			this._uiTitle = null;
		}
		this._buyAction = buyAction;
		this.SwitchTab(tabType, false);
	}

	public void SetCloseCallback(Action callback)
	{
		this._closeAction = callback;
	}

	/// <summary>
	/// Shows only the gem property in the title, creating the title or reconfiguring it, then
	/// selects the Gem tab and disables tabs 1 to 5. A disabled tab has its button turned off, so
	/// it cannot be tapped until SetTabEnable or SetTabSelect turns it back on.
	/// </summary>
	public void CreateForBuyGem()
	{
		if (this._uiTitle == null)
		{
			this._uiTitle = UICommonBase.Create(UIConstants.TitleUI.UICashShop, UIConstants.Property.Gem, UIConstants.Property.None, UIConstants.Property.None, UIConstants.Property.None, null);
		}
		else
		{
			this._uiTitle.ReSetupProperty(UIConstants.Property.Gem, UIConstants.Property.None, UIConstants.Property.None, UIConstants.Property.None);
		}
		this._uiTitle.RefreshProperty();
		for (int i = 0; i < this._tabs.Length; i++)
		{
			if (i == 0)
			{
				this.SetTabSelect(UICashShop.CashShopTabType.Gem);
			}
			else
			{
				this.SetTabDisable((UICashShop.CashShopTabType)i);
			}
		}
	}

	private void ExistUncompletedPurchase()
	{
		SingletonGameObjectBase<PurchaseManager>.Instance.DoNothing();
	}

	/// <summary>
	/// Tab names come from consecutive localization codes: tab i uses the base code plus i. For
	/// example, the Rune tab (index 2) reads 920254102 + 2 = 920254104. Tabs without a text widget
	/// are skipped.
	/// </summary>
	private void SetTabNames()
	{
		int tabNameCode = 920254102;
		for (int i = 0; i < this._tabs.Length; i++)
		{
			if (this._tabs[i]._txtTab != null)
			{
				this._tabs[i]._txtTab.Text = LocalizationUtil.GetMent(tabNameCode + i);
			}
		}
	}

	private void SetBadge()
	{
		for (int i = 0; i < this._tabs.Length; i++)
		{
			if (this._tabs[i]._imgBadge != null)
			{
				// Gem + i converts index i back to its tab type, so tab 3 asks about EquipMent.
				// The badge is shown only while InGamePurchaseManager reports a usable free ticket
				// for that tab.
				this._tabs[i]._imgBadge.gameObject.SetActive(SingletonBase<InGamePurchaseManager>.Instance.IsUseAbleFreeTicket(UICashShop.CashShopTabType.Gem + i));
			}
		}
	}

	/// <summary>
	/// Only Rune (index 2), EquipMent (3) and Pet (5) can be locked. Each locked one gets a lock
	/// image on its button, is marked _isLock and has its badge hidden. The click handlers check
	/// the lock again on every tap, so a tab that unlocks while the window is open can be used.
	/// </summary>
	private void SetLock()
	{
		if (SingletonGameObjectBase<ContentsExcuteManager>.Instance.IsLevelLock(ContentsExcuteManager.ContentsType.BuyRun))
		{
			UIImgContentsLock.Create(this._tabs[2]._btnTab.transform, UIImgContentsLock.LockType.CashShop, 800204006);
			this._tabs[2]._isLock = true;
			this._tabs[2]._imgBadge.gameObject.SetActive(false);
		}
		if (SingletonGameObjectBase<ContentsExcuteManager>.Instance.IsLevelLock(ContentsExcuteManager.ContentsType.GachaShop))
		{
			UIImgContentsLock.Create(this._tabs[3]._btnTab.transform, UIImgContentsLock.LockType.CashShop, 800204010);
			this._tabs[3]._isLock = true;
			this._tabs[3]._imgBadge.gameObject.SetActive(false);
		}
		if (SingletonGameObjectBase<ContentsExcuteManager>.Instance.IsLevelLock(ContentsExcuteManager.ContentsType.SummonShop))
		{
			UIImgContentsLock.Create(this._tabs[5]._btnTab.transform, UIImgContentsLock.LockType.CashShop, 800204025);
			this._tabs[5]._isLock = true;
			this._tabs[5]._imgBadge.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The Gem tab always fetches its product list again through BuyGemItem. Other tabs rebuild
	/// from the cached list with isRefresh true, which keeps the current scroll position, and then
	/// recompute badges.
	/// </summary>
	public override void Refresh()
	{
		if (this._uiTitle != null)
		{
			this._uiTitle.RefreshProperty();
		}
		if (this._curTabType == UICashShop.CashShopTabType.Gem)
		{
			this.BuyGemItem();
		}
		else
		{
			this.SwitchTab(this._curTabType, true);
			this.SetBadge();
		}
	}

	/// <summary>
	/// Refreshes first, so the list and title already show the result of the purchase when the buy
	/// callback runs.
	/// </summary>
	public void BuyCashItem()
	{
		this.Refresh();
		if (this._buyAction != null)
		{
			this._buyAction();
		}
	}

	/// <summary>
	/// Always requests the gem product list, even when a cached one exists. The tab is rebuilt when
	/// the reply arrives, whatever the result flag says.
	/// </summary>
	public void BuyGemItem()
	{
		ProductListConstants.ProductType productType = SingletonGameObjectBase<ProductListManager>.Instance.ConvertType(UICashShop.CashShopTabType.Gem);
		SingletonGameObjectBase<ProductListManager>.Instance._CurrentProductType = productType;
		SingletonGameObjectBase<ProductListManager>.Instance.ReqProductList(productType, delegate(bool result)
		{
			this.OpenTab(UICashShop.CashShopTabType.Gem, true);
			this.SetBadge();
		});
	}

	/// <summary>
	/// Scans the list items in order and scrolls to the first slot whose table code matches. If no
	/// slot matches, or the list is still being built, nothing happens.
	/// </summary>
	public void SetFocusByTableCode(int code)
	{
		for (int i = 0; i < this._scrList.Count; i++)
		{
			IUIListObject item = this._scrList.GetItem(i);
			if (item != null)
			{
				UICashShopSlotRoot slotRoot = item.gameObject.GetComponent<UICashShopSlotRoot>();
				if (!(slotRoot == null))
				{
					UICashShopSlotBase slot = slotRoot._Slot;
					if (slot != null)
					{
						if (slot._TableCode == code)
						{
							this._scrList.ScrollToItem(i, 1f);
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Sets the manager's current product type before OpenTab runs, in both paths. A cached list
	/// opens the tab at once; otherwise OpenTab runs in the request callback, whatever the result
	/// flag says.
	/// </summary>
	public void SwitchTab(UICashShop.CashShopTabType tabType, bool isRefresh = false)
	{
		ProductListConstants.ProductType productType = SingletonGameObjectBase<ProductListManager>.Instance.ConvertType(tabType);
		SingletonGameObjectBase<ProductListManager>.Instance._CurrentProductType = productType;
		if (SingletonGameObjectBase<ProductListManager>.Instance.IsExistProductList(productType))
		{
			this.OpenTab(tabType, isRefresh);
		}
		else
		{
			SingletonGameObjectBase<ProductListManager>.Instance.ReqProductList(productType, delegate(bool result)
			{
				this.OpenTab(tabType, isRefresh);
			});
		}
	}

	public void OpenTab(UICashShop.CashShopTabType tabType, bool isRefresh = false)
	{
		// A premium shop window left open is closed before the list is rebuilt.
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIPremiumShop.GetDefaultName()))
		{
			SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIPremiumShop.GetDefaultName()).Close();
		}
		// Without isRefresh the saved position stays 0, so a newly opened tab starts at the top of
		// the list; with it, the position read here is restored after the rebuild.
		float scrollPosition = 0f;
		if (isRefresh && this._scrList != null)
		{
			scrollPosition = this._scrList.ScrollPosition;
		}
		this.ClearList();
		// Returns the previously shown tab to its normal look before _curTabType moves to the new
		// tab. On the first call this resets the Gem tab, since _curTabType is still Gem.
		this.SetTabEnable(this._curTabType);
		// Any mileage panel from the previous tab is closed here, so switching from EquipMent to
		// Gem leaves no panel behind.
		if (this._attributeUI)
		{
			this._attributeUI.Close();
		}
		int noticeCode = 0;
		switch (tabType)
		{
		case UICashShop.CashShopTabType.Gem:
			this.InsertSlot(tabType, UICashShop.CashShopTabItemStartCode.Gem, new Action<List<int>>(this.InsertGemSlot));
			noticeCode = 920254502;
			break;
		case UICashShop.CashShopTabType.Gold:
			this.InsertSlot(tabType, UICashShop.CashShopTabItemStartCode.Gold, new Action<List<int>>(this.InsertGoldSlot));
			noticeCode = 920254503;
			break;
		case UICashShop.CashShopTabType.Rune:
			this.InsertSlot(tabType, UICashShop.CashShopTabItemStartCode.Rune, new Action<List<int>>(this.InsertRuneSlot));
			noticeCode = 920254504;
			break;
		case UICashShop.CashShopTabType.EquipMent:
			this.InsertSlot(tabType, UICashShop.CashShopTabItemStartCode.EquipMent, new Action<List<int>>(this.InsertEquipMentSlot));
			// EquipMent and Pet attach a mileage panel instead of a notice, so noticeCode stays 0 and
			// the lower-right notice is hidden for them.
			this._attributeUI = UIBlackMarketMileage.Create(this._attributeContainer);
			break;
		case UICashShop.CashShopTabType.Pet:
			this.InsertSlot(tabType, UICashShop.CashShopTabItemStartCode.Pet, new Action<List<int>>(this.InsertSummonSlot));
			this._attributeUI = UISummonMileage.Create(this._attributeContainer);
			break;
		case UICashShop.CashShopTabType.Expend:
			this.InsertSlot(tabType, UICashShop.CashShopTabItemStartCode.Expend, new Action<List<int>>(this.InsertExpendSlot));
			noticeCode = 920254505;
			break;
		}
		// A code of 0 hides the notice. A nonzero code shows the notice only if the data table has
		// that code; if it doesn't, the notice keeps whatever visibility it had before.
		if (noticeCode == 0)
		{
			if (this._txtLowerRightNotice != null)
			{
				this._txtLowerRightNotice.gameObject.SetActive(false);
			}
		}
		else if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(noticeCode))
		{
			if (this._txtLowerRightNotice != null)
			{
				this._txtLowerRightNotice.gameObject.SetActive(true);
				this._txtLowerRightNotice.Text = LocalizationUtil.GetMent(noticeCode);
				// The notice button's collider is sized to the text. Its center is offset by half
				// the width to the left and half the height upward: for text 200 by 40 the center
				// is (-100, 20), so the box covers x from -200 to 0 and y from 0 to 40 relative to
				// the button.
				BoxCollider noticeCollider = this._btnLowerRightNotice.GetComponent<BoxCollider>();
				noticeCollider.size = this._txtLowerRightNotice.Size;
				noticeCollider.center = new Vector3(-this._txtLowerRightNotice.Size.x * 0.5f, this._txtLowerRightNotice.Size.y * 0.5f, 0f);
			}
		}
		// Set only after the list is built, so that the next OpenTab resets the right tab in
		// SetTabEnable.
		this._curTabType = tabType;
		this.SetTabSelect(this._curTabType);
		if (this._scrList != null)
		{
			this._scrList.ScrollPosition = scrollPosition;
		}
	}

	/// <summary>
	/// The three tab states differ in the animation index played (0 normal, 1 selected, 2 disabled)
	/// and whether the button is enabled. Only the disabled state turns the button off.
	/// </summary>
	private void SetTabEnable(UICashShop.CashShopTabType tabType)
	{
		if (this._tabs[(int)tabType]._imgTab != null)
		{
			this._tabs[(int)tabType]._imgTab.PlayAnim(0);
		}
		if (this._tabs[(int)tabType]._btnTab != null)
		{
			this._tabs[(int)tabType]._btnTab.controlIsEnabled = true;
		}
	}

	private void SetTabSelect(UICashShop.CashShopTabType tabType)
	{
		if (this._tabs[(int)tabType]._imgTab != null)
		{
			this._tabs[(int)tabType]._imgTab.PlayAnim(1);
		}
		if (this._tabs[(int)tabType]._btnTab != null)
		{
			this._tabs[(int)tabType]._btnTab.controlIsEnabled = true;
		}
	}

	private void SetTabDisable(UICashShop.CashShopTabType tabType)
	{
		if (this._tabs[(int)tabType]._imgTab != null)
		{
			this._tabs[(int)tabType]._imgTab.PlayAnim(2);
		}
		if (this._tabs[(int)tabType]._btnTab != null)
		{
			this._tabs[(int)tabType]._btnTab.controlIsEnabled = false;
		}
	}

	private void ClearList()
	{
		if (this._scrList != null)
		{
			this._scrList.ClearList(true);
		}
	}

	/// <summary>
	/// Builds the ordered list of product codes that the tab should show and passes it to
	/// insertAction. The method returns quietly when there is no action or no product list for the
	/// tab.
	/// </summary>
	private void InsertSlot(UICashShop.CashShopTabType tabType, UICashShop.CashShopTabItemStartCode startCode, Action<List<int>> insertAction)
	{
		if (insertAction == null)
		{
			return;
		}
		// The level is the first entry of the hero's level list, or 0 when no hero exists yet.
		int level;
		if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
		{
			level = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value;
		}
		else
		{
			level = 0;
		}
		ProductListConstants.ProductType productType = SingletonGameObjectBase<ProductListManager>.Instance.ConvertType(tabType);
		ShopProductList productList = SingletonGameObjectBase<ProductListManager>.Instance.GetProductList(productType);
		// A SortedDictionary keyed by sort_order, so its Values come out in ascending sort order.
		// For example, products with sort orders 3, 1 and 2 are inserted in the order 1, 2, 3.
		SortedDictionary<int, int> insertCodes = new SortedDictionary<int, int>();
		if (productList == null)
		{
			return;
		}
		using (Dictionary<int, ShopProduct>.Enumerator enumerator = productList._ProductList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				int productCode = enumerator.Current.Key;
				int minLevel = Convert.ToInt32(SingletonGameObjectBase<ProductListManager>.Instance.GetData(productType, productCode, "need_min_cha_level"));
				int maxLevel = Convert.ToInt32(SingletonGameObjectBase<ProductListManager>.Instance.GetData(productType, productCode, "need_max_cha_level"));
				// Both bounds 0 means no level limit. Otherwise the level must lie in the
				// inclusive range: with min 10 and max 30, level 25 passes and level 5 does not.
				// With no hero, level 0 passes only products with no limit or a minimum of 0.
				if ((minLevel == 0 && maxLevel == 0) || (minLevel <= level && level <= maxLevel))
				{
					int sortOrder = Convert.ToInt32(SingletonGameObjectBase<ProductListManager>.Instance.GetData(productType, productCode, "sort_order"));
					// Two products with the same sort_order cannot both be kept. The first one
					// enumerated is inserted and later ones are logged and dropped. Dictionary
					// enumeration order is not guaranteed, so which product survives is not fixed
					// by this code.
					if (!insertCodes.ContainsKey(sortOrder))
					{
						insertCodes.Add(sortOrder, productCode);
					}
					else
					{
						Debug.LogError("insertCodes.ContainsKey(sort_order)");
					}
				}
			}
		}
		List<int> list = new List<int>();
		list.AddRange(insertCodes.Values);
		insertAction(list);
	}

	private void InsertSlot(UICashShopSlotBase slotBase, int tableCode)
	{
		if (slotBase != null)
		{
			slotBase.InsertSlot(tableCode);
		}
	}

	/// <summary>
	/// Creates one slot root per code, passing its position i. The code is inserted only when the
	/// root's empty slot has the gem slot type; otherwise the root stays in the list without a
	/// product. The other Insert*Slot methods follow the same pattern with their own slot type and
	/// name.
	/// </summary>
	private void InsertGemSlot(List<int> insertCodes)
	{
		if (insertCodes == null || this._scrList == null)
		{
			return;
		}
		for (int i = 0; i < insertCodes.Count; i++)
		{
			UICashShopSlotRoot slotRoot = UICashShopSlotRoot.Create(this._scrList, UICashShopSlotRoot.SlotType.Gem, i, string.Empty);
			UICashShopGemSlotBase slot = slotRoot.GetEmptySlot() as UICashShopGemSlotBase;
			if (slot != null)
			{
				this.InsertSlot(slot, insertCodes[i]);
			}
		}
	}

	private void InsertGoldSlot(List<int> insertCodes)
	{
		if (insertCodes == null || this._scrList == null)
		{
			return;
		}
		for (int i = 0; i < insertCodes.Count; i++)
		{
			UICashShopSlotRoot slotRoot = UICashShopSlotRoot.Create(this._scrList, UICashShopSlotRoot.SlotType.Gold, i, string.Empty);
			UICashShopGoldSlotBase slot = slotRoot.GetEmptySlot() as UICashShopGoldSlotBase;
			if (slot != null)
			{
				this.InsertSlot(slot, insertCodes[i]);
			}
		}
	}

	private void InsertSummonSlot(List<int> insertCodes)
	{
		if (insertCodes == null || this._scrList == null)
		{
			return;
		}
		for (int i = 0; i < insertCodes.Count; i++)
		{
			UICashShopSlotRoot slotRoot = UICashShopSlotRoot.Create(this._scrList, UICashShopSlotRoot.SlotType.Summon, i, "Summon");
			UICashShopSummonSlotBase slot = slotRoot.GetEmptySlot() as UICashShopSummonSlotBase;
			if (slot != null)
			{
				this.InsertSlot(slot, insertCodes[i]);
			}
		}
	}

	private void InsertRuneSlot(List<int> insertCodes)
	{
		if (insertCodes == null || this._scrList == null)
		{
			return;
		}
		for (int i = 0; i < insertCodes.Count; i++)
		{
			UICashShopSlotRoot slotRoot = UICashShopSlotRoot.Create(this._scrList, UICashShopSlotRoot.SlotType.Rune, i, "Rune");
			UICashShopRuneSlotBase slot = slotRoot.GetEmptySlot() as UICashShopRuneSlotBase;
			if (slot != null)
			{
				this.InsertSlot(slot, insertCodes[i]);
			}
		}
	}

	private void InsertEquipMentSlot(List<int> insertCodes)
	{
		if (insertCodes == null || this._scrList == null)
		{
			return;
		}
		for (int i = 0; i < insertCodes.Count; i++)
		{
			UICashShopSlotRoot slotRoot = UICashShopSlotRoot.Create(this._scrList, UICashShopSlotRoot.SlotType.EquipMent, i, "EquipMent");
			UICashShopBlackMarcketSlotBase slot = slotRoot.GetEmptySlot() as UICashShopBlackMarcketSlotBase;
			if (slot != null)
			{
				this.InsertSlot(slot, insertCodes[i]);
			}
		}
	}

	private void InsertExpendSlot(List<int> insertCodes)
	{
		if (insertCodes == null || this._scrList == null)
		{
			return;
		}
		for (int i = 0; i < insertCodes.Count; i++)
		{
			UICashShopSlotRoot slotRoot = UICashShopSlotRoot.Create(this._scrList, UICashShopSlotRoot.SlotType.Expend, i, string.Empty);
			UICashShopExpendSlotBase slot = slotRoot.GetEmptySlot() as UICashShopExpendSlotBase;
			if (slot != null)
			{
				this.InsertSlot(slot, insertCodes[i]);
			}
		}
	}

	/// <summary>
	/// Tab handlers act only on TAP events and first detarget every other control. They switch tab
	/// only when the tapped tab is not already current, so tapping the current tab does not rebuild
	/// its list.
	/// </summary>
	private void OnClickGem(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic, 1f, false);
		if (this._curTabType != UICashShop.CashShopTabType.Gem)
		{
			this.SwitchTab(UICashShop.CashShopTabType.Gem, false);
		}
	}

	private void OnClickGold(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic, 1f, false);
		if (this._curTabType != UICashShop.CashShopTabType.Gold)
		{
			this.SwitchTab(UICashShop.CashShopTabType.Gold, false);
		}
	}

	private void OnClickRune(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		// The lock is checked on each tap. A locked Rune tab shows the level-lock popup and plays
		// no selection sound, unlike Equip and Pet, which play the sound before checking.
		if (SingletonGameObjectBase<ContentsExcuteManager>.Instance.IsLevelLock(ContentsExcuteManager.ContentsType.BuyRun))
		{
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.ShowLevelLockPopup(ContentsExcuteManager.ContentsType.BuyRun);
		}
		else
		{
			UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic, 1f, false);
			if (this._curTabType != UICashShop.CashShopTabType.Rune)
			{
				this.SwitchTab(UICashShop.CashShopTabType.Rune, false);
			}
		}
	}

	private void OnClickEquip(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		if (SingletonGameObjectBase<UIControlManager>.Instance._uiManager != null)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		}
		UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic, 1f, false);
		if (SingletonGameObjectBase<ContentsExcuteManager>.Instance.IsLevelLock(ContentsExcuteManager.ContentsType.GachaShop))
		{
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.ShowLevelLockPopup(ContentsExcuteManager.ContentsType.GachaShop);
		}
		else if (this._curTabType != UICashShop.CashShopTabType.EquipMent)
		{
			this.SwitchTab(UICashShop.CashShopTabType.EquipMent, false);
		}
	}

	private void OnClickPet(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		if (SingletonGameObjectBase<UIControlManager>.Instance._uiManager != null)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		}
		UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic, 1f, false);
		if (SingletonGameObjectBase<ContentsExcuteManager>.Instance.IsLevelLock(ContentsExcuteManager.ContentsType.SummonShop))
		{
			SingletonGameObjectBase<ContentsExcuteManager>.Instance.ShowLevelLockPopup(ContentsExcuteManager.ContentsType.SummonShop);
		}
		else if (this._curTabType != UICashShop.CashShopTabType.Pet)
		{
			this.SwitchTab(UICashShop.CashShopTabType.Pet, false);
		}
	}

	private void OnClickExpend(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		if (SingletonGameObjectBase<UIControlManager>.Instance._uiManager != null)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		}
		UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic, 1f, false);
		if (this._curTabType != UICashShop.CashShopTabType.Expend)
		{
			this.SwitchTab(UICashShop.CashShopTabType.Expend, false);
		}
	}

	private void OnClickLowerRightNotice(ref POINTER_INFO ptr)
	{
	}
}
