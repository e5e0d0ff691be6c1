/*
 * Displays one product of an event package as a list slot and lets the player buy it. SetData
 * stores the event and product codes and enables the child object. SetChildObject finds the slot's
 * widgets, and SetBtnState fills them from the event list in EventManager, the shop item table and
 * the user's VIP code. Both buy buttons route taps to OnClickBuy. After a successful purchase it
 * asks EventManager to refresh the package list.
 */
using Constants;
using OBTARIX;
using UnityEngine;

public class UIEventSlotSpecialPackage : UILItemChildContainerBaseEx
{
	private BTButton _btBg;

	private SimpleSprite _imgItem;

	private PackedSprite _BgPackageItemName;

	private UIText _txtPackageItemName;

	private UIText _txtAbleCount;

	private SpriteText _txtItemDesc;

	private UIButton _btnBuy;

	private SpriteText _txtBuy;

	private UIButton _btnBuyGem;

	private SpriteText _txtBuyGem;

	private UIButton _btnVipLock;

	private SpriteText _txtVipText;

	private PackedSprite _imgVipLock;

	/// <summary>
	/// Key into the EventManager package list; together with _productCode it selects the
	/// EventItemInfo that SetBtnState renders.
	/// </summary>
	public int _eventCode;

	public int _productCode;

	protected override UnityEngine.GameObject GetChildResource()
	{
		return null;
	}

	protected override int GetChildObjectPathKey()
	{
		return 351403;
	}

	protected override void SetChildObject()
	{
		if (this._child == null)
		{
			return;
		}
		// Later lookups search under the transforms of earlier results, so the hierarchy must
		// contain every named node along each chain.
		this._btBg = UIContainerRoot.FindChildComponent<BTButton>(this._child.transform, "_btnEvnetPackageSpecialSlot");
		this._imgItem = UIContainerRoot.FindChildComponent<SimpleSprite>(this._btBg.transform, "_imgSpecialItem");
		this._BgPackageItemName = UIContainerRoot.FindChildComponent<PackedSprite>(this._btBg.transform, "_bgPackageItemName");
		this._txtPackageItemName = UIContainerRoot.FindChildComponent<UIText>(this._BgPackageItemName.transform, "_txtPackageItemName");
		this._txtAbleCount = UIContainerRoot.FindChildComponent<UIText>(this._BgPackageItemName.transform, "_txtAbleCount");
		this._txtItemDesc = UIContainerRoot.FindChildComponent<SpriteText>(this._btBg.transform, "_txtItemDesc");
		this._btnBuy = UIContainerRoot.FindChildComponent<UIButton>(this._child.transform, "_btnBuy");
		this._txtBuy = UIContainerRoot.FindChildComponent<SpriteText>(this._btnBuy.transform, "_txtBuy");
		this._btnBuyGem = UIContainerRoot.FindChildComponent<UIButton>(this._child.transform, "_btnBuy_Gem");
		this._txtBuyGem = UIContainerRoot.FindChildComponent<SpriteText>(this._btnBuyGem.transform, "_txtBuyGem");
		this._btnVipLock = UIContainerRoot.FindChildComponent<UIButton>(this._child.transform, "_btnVIPLock");
		this._txtVipText = UIContainerRoot.FindChildComponent<SpriteText>(this._btnVipLock.transform, "_txtText");
		this._imgVipLock = UIContainerRoot.FindChildComponent<PackedSprite>(this._btnVipLock.transform, "_imgVIPLock");
		if (this._btnBuy != null)
		{
			// Both buy buttons share one handler; SetBtnState decides which of them is visible.
			this._btnBuy.SetInputDelegate(new EZInputDelegate(this.OnClickBuy));
		}
		if (this._btnBuyGem != null)
		{
			this._btnBuyGem.SetInputDelegate(new EZInputDelegate(this.OnClickBuy));
		}
	}

	protected override void Initialize()
	{
		this.SetBtnState();
	}

	public void SetBtnState()
	{
		if (this._child == null)
		{
			return;
		}
		// A missing event, a missing product key or a null entry all lead to ResetBtnState, which
		// only clears the image; texts and buttons keep what they last showed.
		EventInfo info = SingletonGameObjectBase<EventManager>.Instance._listPackage.GetInfo(this._eventCode);
		if (info == null || !info._dicItemList.ContainsKey(this._productCode) || info._dicItemList[this._productCode] == null)
		{
			this.ResetBtnState();
			return;
		}
		EventItemInfo packageItemInfo = info._dicItemList[this._productCode];
		int itemImgKey = ShopItemDataTable.GetData(this._productCode).ItemImgKey;
		// A positive key loads the sprite at 268 by 218 and refreshes the root's clip rect only
		// once loading succeeds; zero or less clears the image.
		if (itemImgKey > 0)
		{
			this._uiLitemRoot.ChangeSimpleSprite(this._imgItem, itemImgKey, 268, 218, false, delegate(bool isSuccess)
			{
				if (isSuccess)
				{
					this._uiLitemRoot.RefreshClipedRect();
				}
			}, false);
		}
		else
		{
			this._uiLitemRoot.ClearSimpleSprite(this._imgItem);
		}
		this._txtPackageItemName.Text = ShopItemDataTable.GetData(this._productCode).GetName;
		this._txtItemDesc.Text = ShopItemDataTable.GetData(this._productCode).GetMent;
		int buyAbleCount = ShopItemDataTable.GetData(this._productCode).BuyAbleCount;
		// A limit of zero or less hides the counter; otherwise it reads the localized prefix plus
		// count and limit, e.g. 2 bought of 5 gives prefix + "2/5".
		if (buyAbleCount <= 0)
		{
			this._txtAbleCount.gameObject.SetActive(false);
		}
		else
		{
			this._txtAbleCount.gameObject.SetActive(true);
			this._txtAbleCount.Text = LocalizationUtil.GetMent(920205105) + packageItemInfo._count + "/" + buyAbleCount;
		}
		// Both price texts get the same string because only one of the two buttons is shown.
		this._txtBuy.Text = UIEventBase.GetPriceString(this._productCode);
		this._txtBuyGem.Text = UIEventBase.GetPriceString(this._productCode);
		bool isGemBuyProduct = ShopItemDataTable.GetData(this._productCode).IsGemBuyProduct;
		// Only status 0 can leave a buy button enabled; any other status shows the matching button
		// but disables it.
		if (packageItemInfo._status == 0)
		{
			// When the user's VIP code is below the product's requirement, both buy buttons are
			// hidden and the lock shows the required level, read from the "vip_value" column.
			if (SingletonBase<GameInfo>.Instance._userInfo._VipCode._Value < ShopItemDataTable.GetData(this._productCode).NeedVipCode)
			{
				this._btnBuy.gameObject.SetActive(false);
				this._btnBuyGem.gameObject.SetActive(false);
				this._btnVipLock.gameObject.SetActive(true);
				int neededVipLevel = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(ShopItemDataTable.GetData(this._productCode).NeedVipCode, "vip_value");
				this._txtVipText.Text = new Constants.StringReplace(LocalizationUtil.GetMent(920205104), new string[]
				{
					neededVipLevel.ToString()
				})._NewText;
			}
			else
			{
				// Exactly one purchase button is shown and enabled, chosen by IsGemBuyProduct.
				this._btnBuy.gameObject.SetActive(!isGemBuyProduct);
				this._btnBuy.controlIsEnabled = !isGemBuyProduct;
				this._btnBuyGem.gameObject.SetActive(isGemBuyProduct);
				this._btnBuyGem.controlIsEnabled = isGemBuyProduct;
				this._btnVipLock.gameObject.SetActive(false);
			}
		}
		else
		{
			this._btnBuy.gameObject.SetActive(!isGemBuyProduct);
			this._btnBuy.controlIsEnabled = false;
			this._btnBuyGem.gameObject.SetActive(isGemBuyProduct);
			this._btnBuyGem.controlIsEnabled = false;
			this._btnVipLock.gameObject.SetActive(false);
		}
	}

	public void ResetBtnState()
	{
		if (this._child == null)
		{
			return;
		}
		this._uiLitemRoot.ClearSimpleSprite(this._imgItem);
	}

	public void SetData(int EventCode, int ProductCode)
	{
		this._eventCode = EventCode;
		this._productCode = ProductCode;
		// Codes are stored before the child is enabled, so later SetBtnState calls read this
		// slot's product.
		this._isInit = true;
		this.EnableChildObject();
		this._uiLitemRoot.RefreshClipedRect();
	}

	protected void OnClickBuy(ref POINTER_INFO ptr)
	{
		// Only taps trigger a purchase; other pointer events fall through.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
		// On failure nothing happens here; on success a confirmation popup is shown and the
		// package list is re-requested, and the slot itself is not redrawn in this method.
		SingletonGameObjectBase<EventManager>.Instance.SendBuyEvent(this._productCode, delegate(bool res)
		{
			if (res)
			{
				UISystemPopUp.Show(new SystemPopupInfo(920805006, null, UISystemPopUp.ButtonTextCode.OK), false);
				SingletonGameObjectBase<EventManager>.Instance.SendRefreshPackageList();
			}
		});
	}
}
