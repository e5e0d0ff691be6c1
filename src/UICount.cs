/*
 * Runs a modal count picker for buying from the store table, buying a cash item, or selling an
 * inventory item. Each static entry point creates the container and calls the matching setup,
 * which records the action type, the unit price and the upper bound and then writes the texts. The
 * plus and minus buttons move the count within 1 and that bound and refresh the total. Confirm
 * sells or buys through the item manager, closes, and passes the chosen count to the caller's
 * close action.
 */
using System.Collections.Generic;
using UnityEngine;

public class UICount : UIContainerBase
{
	/// <summary>
	/// Chosen by the setup method and read by OnClickConfirm; BuyCashItem has no branch there, so
	/// confirm only closes and reports the count.
	/// </summary>
	public enum ActionType
	{
		None,
		Buy,
		BuyCashItem,
		Sell,
	}

	/// <summary>
	/// The value minus one gives the price icon's animation name, so Gold plays "0", Gem "1" and
	/// HeroCoin "2", matching the names the store buy path uses.
	/// </summary>
	public enum PriceType
	{
		None,
		Gold,
		Gem,
		HeroCoin,
	}

	///////////////////////////////////////////////////////////////////////////////////////////////
	// Field
	///////////////////////////////////////////////////////////////////////////////////////////////
	protected BTButton _btnPopUpBg;
	protected SpriteText _txtTitle;
	protected UIButton _btnCancel;
	protected SpriteText _txtCancel;
	protected BTButton _btnMentBg;
	protected BTButton _btnCountBg;
	protected UIButton _btnMinus;
	protected UIButton _btnMinusEnd;
	protected UIButton _btnPlus;
	protected UIButton _btnPlusEnd;
	protected SpriteText _txtCount;
	protected UIButton _btnOk;
	protected SpriteText _txtOk;
	protected UIButton _btnClose;
	protected BTButton _btnPriceBg;
	protected PackedSprite _imgPrice;
	protected SpriteText _txtPrice;

	/// <summary>
	/// Stays -1 until the store BuyItem overload sets it; only the store buy path reads it.
	/// </summary>
	private int _storeCode = -1;
	private ItemBase _targetItem;
	private int _curItemPrice = 0;
	/// <summary>
	/// Starts at 1, and OnClickBtn keeps it between 1 and _maxCount after each step.
	/// </summary>
	private int _curCount = 1;
	/// <summary>
	/// 9999 for both buy paths; for selling it is the item's amount.
	/// </summary>
	private int _maxCount = 0;
	/// <summary>
	/// Receives the final count after confirm; cancel and close do not call it.
	/// </summary>
	private System.Action<int> _closeAction;

	private ActionType _actionType;

	private static Dictionary<string, int> eip;


	///////////////////////////////////////////////////////////////////////////////////////////////
	// Static
	///////////////////////////////////////////////////////////////////////////////////////////////
	public static string GetDefaultName()
	{
		return "UICount";
	}

	public static UICount Buy(GameObject prevUI, int storeCode, System.Action<int> closeAction = null)
	{
		UICount container = Create<UICount>(GetDefaultName(), 351080);

		container.BuyItem(prevUI, storeCode, closeAction);

		return container;
	}

	public static UICount BuyCashItem(PriceType priceType, int price, System.Action<int> closeAction = null)
	{
		UICount container = Create<UICount>(GetDefaultName(), 351080);

		container.BuyItem(priceType, price, closeAction);

		return container;
	}

	public static UICount Sell(ItemBase item, System.Action<int> closeAction = null)
	{
		UICount container = Create<UICount>(GetDefaultName(), 351080);

		container.SellItem(item, closeAction);

		return container;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		OnClickClose();
	}

	protected override void _Awake()
	{
		// Opens on wake, so the popup is already open before BuyItem or SellItem fills it in.
		Open();
	}

	protected override void CloseProccess()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	protected override void SetChild()
	{
		base.SetChild();

		_btnPopUpBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnPopUpBg");
		_txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(_btnPopUpBg.transform, "_txtTitle");
		// Cancel, confirm and close hang off _btnPopUpBg; the four count buttons share OnClickBtn,
		// which tells them apart by object name.
		_btnCancel = UIContainerRoot.AddInputDelegate<UIButton>(_btnPopUpBg.transform, "_btnCancel", OnClickCancel);
		_txtCancel = UIContainerRoot.FindChildComponent<SpriteText>(_btnCancel.transform, "_txtCancel");
		_btnMentBg = UIContainerRoot.FindChildComponent<BTButton>(_btnPopUpBg.transform, "_btnMentBg");
		_btnCountBg = UIContainerRoot.FindChildComponent<BTButton>(_btnMentBg.transform, "_btnCountBg");
		_btnMinus = UIContainerRoot.AddInputDelegate<UIButton>(_btnCountBg.transform, "_btnMinus", OnClickBtn);
		_btnMinusEnd = UIContainerRoot.AddInputDelegate<UIButton>(_btnCountBg.transform, "_btnMinusEnd", OnClickBtn);
		_btnPlus = UIContainerRoot.AddInputDelegate<UIButton>(_btnCountBg.transform, "_btnPlus", OnClickBtn);
		_btnPlusEnd = UIContainerRoot.AddInputDelegate<UIButton>(_btnCountBg.transform, "_btnPlusEnd", OnClickBtn);
		_txtCount = UIContainerRoot.FindChildComponent<SpriteText>(_btnCountBg.transform, "_txtCount");
		_btnOk = UIContainerRoot.AddInputDelegate<UIButton>(_btnPopUpBg.transform, "_btnOk", OnClickConfirm);
		_txtOk = UIContainerRoot.FindChildComponent<SpriteText>(_btnOk.transform, "_txtOk");
		_btnClose = UIContainerRoot.AddInputDelegate<UIButton>(_btnPopUpBg.transform, "_btnClose", OnClickClose);
		_btnPriceBg = UIContainerRoot.FindChildComponent<BTButton>(_btnPopUpBg.transform, "_btnPriceBg");
		_imgPrice = UIContainerRoot.FindChildComponent<PackedSprite>(_btnPriceBg.transform, "_imgPrice");
		_txtPrice = UIContainerRoot.FindChildComponent<SpriteText>(_btnPriceBg.transform, "_txtPrice");

		UIContainerRoot.TransformEffect(transform, null);
	}

	public void BuyItem(GameObject prevUI, int storeCode, System.Action<int> closeAction)
	{
		_closeAction = closeAction;
		_actionType = ActionType.Buy;
		_storeCode = storeCode;
		// Price columns are tried in the order gold, gem, hero coin, and the first positive one
		// sets the unit price and icon. Hero coin is taken without checking its value, so a row
		// with no positive gold or gem price ends with hero coin's value and icon "2".
		_curItemPrice = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_storeCode, "price_gold");

		if (_curItemPrice > 0)
			_imgPrice.PlayAnim("0");
		else
		{
			_curItemPrice = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_storeCode, "price_gem");

			if (_curItemPrice > 0)
				_imgPrice.PlayAnim("1");
			else
			{
				_curItemPrice = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_storeCode, "price_herocoin");
				_imgPrice.PlayAnim("2");
			}
		}

		_maxCount = 9999;
		SetDefaultText();
		SetText();
	}

	public void BuyItem(PriceType priceType, int price, System.Action<int> closeAction = null)
	{
		_closeAction = closeAction;
		_actionType = ActionType.BuyCashItem;
		_curItemPrice = price;
		// Cash items skip the table and use the given price; see PriceType for the icon mapping.
		_imgPrice.PlayAnim(((int)priceType - 1).ToString());

		_maxCount = 9999;
		SetDefaultText();
		SetText();
	}

	public void SellItem(ItemBase item, System.Action<int> closeAction)
	{
		_closeAction = closeAction;
		_actionType = ActionType.Sell;
		_targetItem = item;
		// Selling cannot exceed the amount held, and it uses the table's sell price per unit.
		_maxCount = _targetItem._Amount;
		_curItemPrice = _targetItem._ItemTableInfo.SellPrice;

		SetDefaultText();
		SetText();
	}

	void SetDefaultText()
	{
		_txtOk.Text = LocalizationUtil.GetMent(920800001);
		_txtCancel.Text = LocalizationUtil.GetMent(920800002);
		_txtTitle.Text = LocalizationUtil.GetMent(920216001);
	}
	void SetText()
	{
		_txtCount.Text = _curCount.ToString();
		// The shown price is the total; e.g. a count of 5 at a unit price of 120 shows 600.
		_txtPrice.Text = (_curCount * _curItemPrice).ToString();
	}

	void OnClickClose(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

		OnClickClose();
	}

	void OnClickClose()
	{
		// Both the back key and the close button route here, so the close button's click animation
		// plays either way.
		PlayClickAction(_btnClose.transform, null);

		PlayUISound(UIConstants.UISound.button_return);
		Close();
	}

	void OnClickBtn(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

		PlayClickAction(ptr.targetObj.transform, null);

		PlayUISound(UIConstants.UISound.button_arrow);

		// The count buttons are matched by GameObject name, so a button whose name matches no case
		// leaves the count unchanged.
		switch (ptr.targetObj.name)
		{
			case "_btnMinus":
				_curCount--;
				break;

			case "_btnMinusEnd":
				_curCount -= 10;
				break;

			case "_btnPlus":
				_curCount++;
				break;

			case "_btnPlusEnd":
				_curCount += 10;
				break;
		}

		// Clamping happens after the step. From 3, minus ten gives -7, which becomes 1; from 9995
		// on a buy, plus ten gives 10005, which becomes 9999.
		if (_curCount < 1)
			_curCount = 1;
		else if (_curCount > _maxCount)
			_curCount = _maxCount;

		SetText();
	}

	void OnClickConfirm(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

		PlayClickAction(ptr.targetObj.transform, null);

		PlayUISound(UIConstants.UISound.effect_sell);

		if (_actionType == ActionType.Sell)
		{
			if (_targetItem == null)
				return;

			SingletonBase<ItemManager>.Instance.SellItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _targetItem, _curCount);
		}
		else if (_actionType == ActionType.Buy)
		{
			// Prices are read again from the table rather than from _curItemPrice. Hero coin is
			// read only when that column exists; otherwise it is 0.
			int gold = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_storeCode, "price_gold");
			int gem = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_storeCode, "price_gem");
			int crystal = (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_storeCode, "price_herocoin") ? (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_storeCode, "price_herocoin") : 0);

			// When the check fails, the gold popup is chosen before the gem popup, and a price in
			// hero coin alone shows no popup.
			if (!SingletonBase<GameInfo>.Instance.IsPossiblePurchase(gold, gem, crystal))
			{
				if (0 < gold)
					UISystemPopUp.ShowNotEnoughGold(UICashShop.PopupGoldShop);
				else if (0 < gem)
					UISystemPopUp.ShowNotEnoughGem(UICashShop.PopupCashShop);
			}
			else
				SingletonBase<ItemManager>.Instance.BuyShopItem(_storeCode, _curCount);
		}

		// Close and the close action run for every action type, even when the purchase check
		// failed, and the action still gets _curCount.
		Close();

		if (_closeAction != null)
			_closeAction(_curCount);

	}

	void OnClickCancel(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

		PlayClickAction(ptr.targetObj.transform, null);

		PlayUISound(UIConstants.UISound.button_basic);

		Close();
	}
}
