/*
 * Sells gem packs through BillingManager and disables the buy button while FriendManager's
 * needSynList holds a pending time for this product. checkCD runs at setup and on each Update. A
 * purchase goes to billing first, then the receipt is sent to the server, then the player gets a
 * confirmation.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICashShopGemSlotBase : UICashShopSlotBase
{
	Dictionary<string, string> pList = new Dictionary<string, string>();
	
	public UICashShopGemSlotBase (string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position) {
		this._tableCode = 0;
		this._buyCount = 0;
		this._price = 0;
	}
	
	protected override void SetInfo()
	{
		base.SetInfo();
		
		this.SetBuyCount("get_gem");
		this.SetTextPriceCenter();
		
		this.DisplayFlareEffect(true);

		checkCD();
	}
	

	public override void Update ()
	{
		checkCD();
	}

	/// <summary>
	/// A positive time keeps the button disabled; at 0 or below the entry is removed and the button
	/// is enabled again, and with no entry the button stays enabled.
	/// </summary>
	private void checkCD()
	{
		if(FriendManager.Instance.needSynList.ContainsKey(_tableCode))
		{
			float time = FriendManager.Instance.needSynList[_tableCode];
			if(time > 0f)
			{
				if(_btnBuy != null)
				{
					_btnBuy.controlIsEnabled = false;
				}
			}
			else
			{
				FriendManager.Instance.needSynList.Remove(_tableCode);

				if(_btnBuy != null)
				{
					_btnBuy.controlIsEnabled = true;
				}
			}
		}
		else
		{
			if(_btnBuy != null)
			{
				_btnBuy.controlIsEnabled = true;
			}
		}
	}

	
	protected override void OnClickBuy()
	{
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		// Clicks are ignored while checkCD has the button disabled.
		if (_btnBuy != null && _btnBuy.controlIsEnabled)
		{
			Buy();
		}
	}
	
	protected void Buy()
	{
		// The server payment is sent only after billing returns a receipt, and the confirmation
		// appears only after the server accepts it.
		SingletonGameObjectBase<BillingManager>.Instance.PurchaseItem(this._tableCode, (receiptDic) => {
			SingletonGameObjectBase<BillingManager>.Instance.SendPayShopItem(this._tableCode, receiptDic, (isSuccessPurchase) => {
				if(isSuccessPurchase)
				{
					UISystemFadeOutPopUp.Confirm(920854201);
					this.BuyAction();
				}
			});
			
		});
	}
	
	private void PurchaseCompletedCallback(PurchaseManager.RESULT result)
	{
		switch (result)
		{
		case PurchaseManager.RESULT.SUCCESS:
			UISystemFadeOutPopUp.Confirm(920854201);
			SingletonBase<InGamePurchaseManager>.Instance.AddMonthPurchasedCode(_tableCode);
			BuyAction();
			break;
		case PurchaseManager.RESULT.CONSUME_FAILED:
			Debug.LogError("consume failed");
			break;
		}
	}
}
