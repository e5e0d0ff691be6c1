/*
 * Shows stamina as the ticket count over the fill count, with a charge price read from DataTable.
 * On Charge it first compares the user's gems with that price locally, and only then sends
 * RequestStaminaCharge. The button stays disabled while the request is out. On success the shared
 * property list is refreshed and the popup closes; on failure the button is only re-enabled.
 */
using UnityEngine;

/// <summary>
/// The stamina charge popup: the hero's stamina and the gem price of a charge (row 800800001 of the
/// table). Charge asks the server to refill it for gems; without enough gems the gem shop is offered.
/// </summary>
public class UIStaminaCharge : UIContainerBase
{
	protected const int ChargePriceCode = 800800001;

	protected BTButton _btnOutBg;
	protected BTButton _btnInBg;
	protected SpriteText _txtStamina;
	protected SpriteText _txtPrice;
	protected UIButton _btnCharge;
	protected UIButton _btnClose;

	protected int _price;

	public static string GetDefaultName()
	{
		return "UIStaminaCharge";
	}

	public static UIStaminaCharge Create()
	{
		UIStaminaCharge container = UIContainerBase.Create<UIStaminaCharge>(GetDefaultName(), 1000232);
		if (container != null)
			container.Setup();
		return container;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		Close();
	}

	protected override void CloseProccess()
	{
		base.CloseProccess();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	protected override void SetChild()
	{
		base.SetChild();

		_btnOutBg = SetInputDelegate<BTButton>(transform, "_btnOutBg", OnClickClose);
		_btnInBg = FindChildComponent<BTButton>(_btnOutBg.transform, "_btnInBg");
		_txtStamina = FindChildComponent<SpriteText>(_btnInBg.transform, "_txtStamina");
		_btnCharge = AddInputDelegate<UIButton>(_btnInBg.transform, "_btnCharge", OnClickCharge);
		_txtPrice = FindChildComponent<SpriteText>(_btnCharge.transform, "_txtPrice");
		_btnClose = AddInputDelegate<UIButton>(_btnInBg.transform, "_btnClose", OnClickClose);
	}

	public void Setup()
	{
		_price = 0;
		// A missing row leaves the price at 0. The stored value is unboxed as float and then
		// truncated to int, so a stored 50.0 gives 50.
		if (OBTARIX.DataTable.Instance.HasData(ChargePriceCode, "value"))
			_price = (int)(float)OBTARIX.DataTable.Instance.GetData(ChargePriceCode, "value");
		// The N0 format groups thousands, so 1200 shows as 1,200 under an English culture.
		_txtPrice.Text = _price.ToString("N0");

		RefreshStamina();
		Open();
		UIContainerRoot.TransformEffect(transform);
	}

	protected void RefreshStamina()
	{
		StaminaInfo stamina = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Stamina;
		_txtStamina.Text = stamina._TicketCount + " / " + stamina._FillTicketCount;
	}

	private void OnClickCharge(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

		// With fewer gems than the price, no request is sent and the popup stays open. The
		// callback given to ShowNotEnoughGem opens the gem tab of the cash shop.
		if (SingletonBase<GameInfo>.Instance._userInfo._Gem._Value < _price)
		{
			UISystemPopUp.ShowNotEnoughGem(delegate
			{
				UICashShop.CreateAndActiveSelectTabOnly(UICashShop.CashShopTabType.Gem, null);
			});
			return;
		}

		// Disabling the button before the request stops a second tap from sending a second charge.
		_btnCharge.controlIsEnabled = false;
		ProtocolManager.Instance.characterProtocol.RequestStaminaCharge(isSuccess =>
		{
			// Unity's overloaded == makes this true once the popup has been destroyed, so a late
			// reply changes nothing.
			if (this == null)
				return;

			_btnCharge.controlIsEnabled = true;
			if (isSuccess)
			{
				SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
				Close();
			}
		});
	}

	private void OnClickClose(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_return);
		Close();
	}
}
