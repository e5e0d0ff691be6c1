/*
 * Purchase popup for one product of a package event. It shows the product name, price and the
 * immediate and daily gem amounts taken from ShopItemDataTable. SetUp stores the codes, then
 * SetInfo closes the popup at once if the event or product is missing or the product was already
 * bought. Purchase hands the buy request and the caller's callback to EventManager and closes.
 * Closing destroys the container, so each instance is used once.
 */
using UnityEngine;

public class UIEventPackagePopup : UIContainerBase {
	private PackedSprite _imgEventBadge;
	private SpriteText _txtEvent;
	private UIButton _btnBg;
	private BTButton _BTBg;
	private UIButton _btnClose;
	private UIButton _btnPurchaseconfirm;
	private Transform _posSlot;
	private SimpleSprite _imgItem;
	private SpriteText _txtTitle;
	private UIText _txtPurchaseConfirm;
	private PackedSprite _bgImmediatelyPayment;
	private PackedSprite _bgDailyPayment;
	private PackedSprite _bgGem1;
	private PackedSprite _bgGem2;
	private UIText _txtImmediatelyPayment;
	private UIText _txtImmediatelyPaymentValue;
	private UIText _txtDailyPayment;
	private UIText _txtDailyPaymentValue;
	private UIText _txtDailyPaymentValuePeriod;
	private UIText _txtGem1;
	private UIText _txtGem2;

	private int _eventCode = 0;
	private int _productCode = 0;
	private System.Action<bool> _afterAction = null;

	public UIEventPackagePopup()
	{
	}

	public static string GetDefaultName()
	{
		return "UIEventPackagePopup";
	}

	/// <summary>
	/// The callback is not run here; it is forwarded to EventManager when the player confirms the
	/// purchase.
	/// </summary>
	public static UIEventPackagePopup Create(int eventCode, int productCode, System.Action<bool> afterAction = null)
	{
		UIEventPackagePopup newObject = UIContainerBase.Create<UIEventPackagePopup>(GetDefaultName(), 351411, false);
		if (newObject != null)
		{
			newObject.SetUp(eventCode, productCode, afterAction);
		}
		return newObject;
	}

	/// <summary>
	/// Marks the popup as taking back-button input, which OnInputBack answers by closing.
	/// </summary>
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}
	public override void OnInputBack()
	{
		Close();
	}

	/// <summary>
	/// Lookups are nested, each searching under an earlier result's transform, so the prefab
	/// hierarchy must match these names. Only the two buttons are null-checked before delegates are
	/// attached.
	/// </summary>
	protected override void SetChild(){
		_imgEventBadge = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgEventBadge");
		_txtEvent = UIContainerRoot.FindChildComponent<SpriteText>(_imgEventBadge.transform, "_txtEvent");
		_btnBg = UIContainerRoot.FindChildComponent<UIButton>(transform, "_btnBg");
		_BTBg = UIContainerRoot.FindChildComponent<BTButton>(_btnBg.transform, "_imgbg");
		_btnClose = UIContainerRoot.FindChildComponent<UIButton>(_BTBg.transform, "_btnClose");
		_btnPurchaseconfirm = UIContainerRoot.FindChildComponent<UIButton>(_BTBg.transform, "_btnPurchaseConfirm");
		_posSlot = _BTBg.transform.FindChild("_CurrenciesSlot");
		_imgItem = UIContainerRoot.FindChildComponent<SimpleSprite>(_BTBg.transform, "_imgItem");
		_txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(_BTBg.transform, "_txtTitle");
		_txtPurchaseConfirm = UIContainerRoot.FindChildComponent<UIText>(_btnPurchaseconfirm.transform, "_txtPurchaseConfirm");
		_bgImmediatelyPayment = UIContainerRoot.FindChildComponent<PackedSprite>(_posSlot.transform, "_bgImmediatelyPayment");
		_bgDailyPayment = UIContainerRoot.FindChildComponent<PackedSprite>(_posSlot.transform, "_bgDailyPayment");
		_bgGem1 = UIContainerRoot.FindChildComponent<PackedSprite>(_imgItem.transform, "_bgGem01");
		_bgGem2 = UIContainerRoot.FindChildComponent<PackedSprite>(_imgItem.transform, "_bgGem02");
		_txtImmediatelyPayment = UIContainerRoot.FindChildComponent<UIText>(_bgImmediatelyPayment.transform, "_txtImmediatelyPayment");
		_txtImmediatelyPaymentValue = UIContainerRoot.FindChildComponent<UIText>(_bgImmediatelyPayment.transform, "_txtImmediatelyPaymentValue");
		_txtDailyPayment = UIContainerRoot.FindChildComponent<UIText>(_bgDailyPayment.transform, "_txtDailyPayment");
		_txtDailyPaymentValue = UIContainerRoot.FindChildComponent<UIText>(_bgDailyPayment.transform, "_txtDailyPaymentValue");
		_txtDailyPaymentValuePeriod = UIContainerRoot.FindChildComponent<UIText>(_bgDailyPayment.transform, "_txtDailyPaymentValuePeriod");
		_txtGem1 = UIContainerRoot.FindChildComponent<UIText>(_bgGem1.transform, "_txtGem1");
		_txtGem2 = UIContainerRoot.FindChildComponent<UIText>(_bgGem2.transform, "_txtGem2");

		if (_btnClose != null)
			_btnClose.SetInputDelegate(OnClickClose);
		if (_btnPurchaseconfirm != null)
			_btnPurchaseconfirm.SetInputDelegate(OnClickPurchase);
	}

	public void SetUp(int eventCode, int productCode, System.Action<bool> afterAction = null)
	{
		_eventCode = eventCode;
		_productCode = productCode;
		_afterAction = afterAction;
		SetInfo();
		Open();
	}

	private void SetInfo()
	{
		EventInfo eventInfo = SingletonGameObjectBase<EventManager>.Instance._listPackage.GetInfo(_eventCode);
		// Closes without filling any text when the event is unknown, lacks this product, or holds
		// a null entry for it.
		if (eventInfo == null || !eventInfo._dicItemList.ContainsKey(_productCode) || eventInfo._dicItemList[_productCode] == null)
		{
			Close();
			return;
		}

		EventItemInfo item = eventInfo._dicItemList[_productCode];
		// An already purchased product closes the popup instead of offering a second purchase.
		if (item._purchase)
		{
			Close();
			return;
		}

		SetBuyText();

		if (_txtTitle != null)
			_txtTitle.Text = ShopItemDataTable.GetData(_productCode).GetName;

		ChangeSimpleSprite(_imgItem, 351458, 609, 206);

		// This one product gets its own event label and period text; every other product uses the
		// default pair.
		if (_productCode == 250110002)
		{
			_txtEvent.Text = LocalizationUtil.GetMent(920205509);
			_txtDailyPaymentValuePeriod.Text = LocalizationUtil.GetMent(920205506);
		}
		else
		{
			_txtEvent.Text = LocalizationUtil.GetMent(920205508);
			_txtDailyPaymentValuePeriod.Text = LocalizationUtil.GetMent(920205505);
		}

		_txtImmediatelyPayment.Text = LocalizationUtil.GetMent(920205503);
		// The immediate gem value is written twice, to the payment row and to the gem badge on the
		// item image; the daily value likewise, two lines below.
		_txtImmediatelyPaymentValue.Text = ShopItemDataTable.GetData(_productCode).GetGemValue.ToString();
		_txtGem1.Text = ShopItemDataTable.GetData(_productCode).GetGemValue.ToString();

		_txtDailyPayment.Text = LocalizationUtil.GetMent(920205504);
		_txtDailyPaymentValue.Text = ShopItemDataTable.GetData(_productCode).GetDailyGemValue.ToString();
		_txtGem2.Text = ShopItemDataTable.GetData(_productCode).GetDailyGemValue.ToString();
	}

	public void SetBuyText()
	{
		if (_txtPurchaseConfirm == null)
			return;
		// The button shows the price string on its first line and a localized line beneath it.
		string wonCodeStr = LocalizationUtil.GetMent(920205507);
		string priceString = UIEventBase.GetPriceString(_productCode);
		_txtPurchaseConfirm.Text = priceString + "\n" + wonCodeStr;
	}

	protected override void CloseProccess()
	{
		base.CloseProccess();
		// Destroys the container after the base close, so a closed popup cannot be reopened.
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	protected void OnClickClose(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// Stops other pointers from targeting controls while this tap is handled.
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

			Close();
		}
	}

	protected void OnClickPurchase(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

			// Closes right after sending, without waiting for the result; the outcome reaches the
			// caller only through _afterAction.
			SingletonGameObjectBase<EventManager>.Instance.SendBuyEvent(_productCode, _afterAction);
			Close();
		}
	}
}
