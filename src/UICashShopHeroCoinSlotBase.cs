/*
 * Sells hero coin products, split by the table code's last three digits: codes below 100 are drop
 * boxes behind a confirmation popup, and the rest go through a count picker to a cash item
 * purchase.
 */
using UnityEngine;
using System;

public class UICashShopHeroCoinSlotBase : UICashShopSlotBase
{
		
	public UICashShopHeroCoinSlotBase (string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position) {
		this._tableCode = 0;
		this._buyCount = 0;
		this._price = 0;
	}
	
	protected override void SetInfo()
	{
		base.SetInfo();

	}

	protected int GetItemCode()
	{
		int code = 0;
		code = Convert.ToInt32(SingletonGameObjectBase<ProductListManager>.Instance.GetData(this._tableCode, "get_item"));
		return code;
	}

	private void Buy()
	{
		int code = this._tableCode % 1000;
		//DropBox
		if (code < 100)
		{
			UISystemPopUp.Show(new SystemPopupInfo(920841002, () =>{
				// A buy count of 0 is treated as 1.
				int buyCount = this._buyCount == 0 ? 1 : this._buyCount;
				TempItemInfo[] items = ItemManager.Instance.GetRandomBoxItems(this._tableCode, buyCount, this._intPrice);
			}
		                                       ,texts:new string[]{_price.ToString()})
		            , false);
		}
		else
		{
			UICount.BuyCashItem(UICount.PriceType.HeroCoin, this._intPrice, (int count) => {
				bool isEquip = false;
				// Suffixes 101 and 102 are bought as equipment, and all others as non-equipment.
				switch(code)
				{
				case 101:
				case 102:
					isEquip = true;
					break;
				case 103:
				case 104:
					isEquip = false;
					break;
				}
				
				// The total cost is unit price times count, so 3 items at 50 cost 150; the item
				// code comes from get_item.
				ItemManager.Instance.BuyCashItem(this.GetItemCode(), count, 0, 0, this._intPrice * count, isEquip, this.BuyAction);
			});
		}
	}
	
	protected override void OnClickBuy()
	{
		Buy();
	}
}
