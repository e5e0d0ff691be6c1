/*
 * Sells gold after a confirmation popup that names the product title; a confirmed click requests
 * one purchase and confirms on success.
 */
using UnityEngine;

public class UICashShopGoldSlotBase : UICashShopSlotBase
{
	public UICashShopGoldSlotBase (string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position) {
		this._tableCode = 0;
		this._buyCount = 0;
		this._price = 0;
		// VIP key for the gold purchase limit, with the limit flag starting off.
		this.vipKey = "limit_buy_gold";
		this._isLimit = false;
	}

	protected override void SetInfo()
	{
		base.SetInfo();
		
		this.SetBuyCount("get_gold");
		
		this.DisplayFlareEffect(true);
	}

	protected override void OnClickBuy()
	{
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		UISystemPopUp.Show(new SystemPopupInfo(920854002, () =>
		{
			if(ProtocolManager.Instance.shopProtocol == null)
				return;

			ProtocolManager.Instance.shopProtocol.RequestPurchaseShopItem(this._tableCode, 0 , 0, 1, (isSuccess) => {
				//구매 성공시
				if(isSuccess)
				{
					UISystemFadeOutPopUp.Confirm(920854202);
					this.BuyAction();
				}
			});
		}
		                                       ,texts:new string[]{_txtTitle.Text})
		                   , false);
	}
}
