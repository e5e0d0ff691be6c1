/*
 * Shows and sells consumable cash shop items, with the kind chosen by the last three digits of the
 * table code. SetInfo reads the buy count and the granted item code from the table and, based on
 * that suffix, fills VIP placeholders, sets _useAble and turns on the flare effect. A click opens
 * the count picker, and the chosen count must pass the currency and inventory checks before the
 * purchase request is sent.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security;
using System;

public class UICashShopExpendSlotBase : UICashShopSlotBase
{
	/// <summary>
	/// Code of the item this product grants, read from get_item1_code.
	/// </summary>
	int _itemCode = 0;
	public int _ItemCode { get { return this._itemCode; } }
	bool _useAble = false;

	public static readonly int _MegaPhoneCode = 140610011;

	public UICashShopExpendSlotBase (string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position) {
		this._tableCode = 0;
		this._buyCount = 0;
		this._price = 0;
	}

	protected override void SetInfo()
	{
		base.SetInfo();

		// The last three digits pick the item kind, so table code 140003 gives 3.
		int code = this._tableCode % 1000;

		this.SetBuyCount("get_item1_count");
		this.SetItemCode();

		switch(code)
		{
		case 1:
		case 2:
			// Suffixes 1 and 2 fill the description with the VIP potion count and then the VIP
			// level, and the item stays unusable.
			int count = Convert.ToInt32(SingletonGameObjectBase<ProductListManager>.Instance.GetData(SingletonGameObjectBase<VipBenefitInfo>.Instance._Vipcode, "use_potion"));
			int vipLevel = SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel;
			
			this._txtDesc2.Text = GameUtil.InsertName(this._txtDesc2.Text, new string[]{count.ToString()});
			this._txtDesc2.Text = GameUtil.InsertName(this._txtDesc2.Text, new string[]{vipLevel.ToString()});
			this._useAble = false;

			this.DisplayFlareEffect(true);
			break;
			
		case 3:
		case 4:
			this._useAble = true;

			this.DisplayFlareEffect(true);
			break;
		case 6:
			this.SetPriceText(_price.ToString());
			break;
		case 12: //VIP티켓
			this._useAble = true;

			this.DisplayFlareEffect(true);
			break;
		case 5:
			this._useAble = true;
			break;
		case 7:
		case 8:
		case 9:
		case 10:
		case 11:
			this._useAble = true;
			break;
		default:
			this._useAble = false;
			break;
		}
	}

	/// <summary>
	/// Only the first [NAME] is replaced: "A [NAME] B [NAME]" with "3" becomes "A 3 B [NAME]", and
	/// text without the key is returned unchanged.
	/// </summary>
	private string InsertName(string str, string insert)
	{
		string key = "[NAME]";
		int index = str.IndexOf(key);
		if (index == -1)
			return str;

		str = str.Remove(index, key.Length);
		str = str.Insert(index, insert);
		return str;
	}

	protected void SetItemCode()
	{
		this._itemCode = Convert.ToInt32(SingletonGameObjectBase<ProductListManager>.Instance.GetData(this._tableCode , "get_item1_code"));
	}

	protected override void OnClickBuy()
	{
		// Price types not listed fall back to the gem price in the count picker.
		UICount.PriceType priceType = UICount.PriceType.Gem;

		switch(this._priceType)
		{
		case PriceType.Gem:
			priceType = UICount.PriceType.Gem;
			break;
		case PriceType.HeroCoin:
			priceType = UICount.PriceType.HeroCoin;
			break;
		case PriceType.Gold:
			priceType = UICount.PriceType.Gold;
			break;
		}

		// The callback gets the chosen count, and the shop request is sent only when both the
		// currency check for that count and the inventory check pass.
		UICount.BuyCashItem(priceType, this._intPrice, (int count) => {

			if(doCheckEnough(false, count) && IsBuyable())
			{
				if(ProtocolManager.Instance.shopProtocol == null)
					return;

				ProtocolManager.Instance.shopProtocol.RequestPurchaseShopItem(this._tableCode, 0, 0, count, (isSuccess) => {
					//구매 성공시
					if(isSuccess)
					{
						UISystemFadeOutPopUp.Confirm(920254201);
						// After a successful megaphone purchase, the large chat channel window is
						// refreshed if it is open.
						if(this._itemCode == ChatManager._MegaPhoneCode && SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIChatLargeChannel.GetDefaultName()))
						{
							UIChatLargeChannel chat = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIChatLargeChannel.GetDefaultName()) as UIChatLargeChannel;
							if(chat != null)
							{
								chat.Refresh();
							}
							this.BuyAction();
						}
					}
				});
			}
		});
	}

	private bool IsBuyable()
	{
		// If the hero already owns the item, the purchase is allowed without checking for a free
		// slot.
		if(SingletonBase<ItemManager>.Instance.FindItem(CharacterManager.Instance._HeroSeq, this._itemCode) != null)
			return true;

		CharacterInventory characterInven = SingletonBase<ItemManager>.Instance.GetInventory<CharacterInventory>(CharacterManager.Instance._HeroSeq);
		InventoryCategory category = InventoryInfo.GetTypeByIndex(this._itemCode);
		// Only normal and consumable items can be bought here, and every other category is
		// refused.
		if (category != InventoryCategory.Normal && category != InventoryCategory.Consumable)
			return false;

		// With no free slot, an expandable bag gets a popup that opens the character bag on that
		// tab, otherwise a warning is shown; either way the purchase is refused.
		if (characterInven.GetRemainItemSlotCount(category) <= 0)
		{
			//확장할 수 있을 때/없을 때
			if (characterInven.GetInvenInfo(category)._HasNextInven)
			{
				UISystemPopUp.Show(new SystemPopupInfo(920854102, () => {
					UICharacterState state = UICharacterState.Create(UICharacterState.LeftState.None, InventoryCategory.Equip);
					if (state._uiBag != null)
						state._uiBag.ChangeTab(category);
				}), false);
			}
			else
				UISystemFadeOutPopUp.Confirm(920854103);

			return false;
		}

		return true;
	}
}
