using UnityEngine;

/// <summary>
/// Slot of a summon product of the cash shop; it shows the product as the plain shop slot does and
/// sells it as the equipment box's slot does: asked for its gem price, then bought from the server.
/// </summary>
public class UICashShopSummonSlotBase : UICashShopSlotBase
{
	public UICashShopSummonSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
	{
	}

	protected override void OnClickBuy()
	{
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		UISystemPopUp.Show(new SystemPopupInfo(920841001, () =>
		{
			if (ProtocolManager.Instance.shopProtocol == null)
				return;

			ProtocolManager.Instance.shopProtocol.RequestPurchaseShopItem(this._tableCode, 0, 0, 1, (isSuccess) =>
			{
				if (isSuccess)
					this.BuyAction();
			});
		}, texts: new string[] { this._price.ToString() }), false);
	}
}
