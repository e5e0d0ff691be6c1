/*
 * Drives one daily-shop slot button. Create builds it under a parent, Awake wires the child
 * widgets by name, Setup fills them from a TodayShopSlot, and a tap on the price button runs the
 * purchase. A tap goes through OnClickPrice, then CheckEnableBuy for the balance check, then a
 * confirmation popup. That popup's OK callback sends RequestBuyTodayShop with money arrays from
 * GetMoneyArray, and a second popup appears when the request callback reports success. Setup must
 * run before a tap does anything, because _slotInfo and _getHeroCoin are only set there.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

using Constants;

public class UIBtnTodayShop : UIContainerRoot
{
	protected PackedSprite _imgSlotBg;
	protected UIButton _btnPrice;
	protected SpriteText _txtPrice;
	protected PackedSprite _imgPrice;
	protected PackedSprite _imgItemSlot;
	protected SpriteText _txtCount;
	protected UIButton _btnSoldOut;
	protected SpriteText _txtItemName;
	protected PackedSprite _imgRecommend;

	protected TodayShopSlot _slotInfo;
	/// <summary>
	/// Hero-coin amount granted when the slot has no direct reward item. Each Setup resets it, and
	/// OnClickPrice reads it to pick the second purchase branch.
	/// </summary>
	protected int _getHeroCoin = 0;
	private UIItem _uiItem;

	public static string GetDefaultName()
	{
		return "UIBtnTodayShop";
	}


	public static UIBtnTodayShop  Create(Transform parent, Vector3 pos)
	{
		return CreateChild<UIBtnTodayShop>( parent, 4032, GetDefaultName(), pos);
	}

	protected void Awake()
	{
		this.SetChild();
	}

	protected void SetChild()
	{
		_imgSlotBg = FindChildComponent<PackedSprite>(this.transform, "_imgSlotBg");
		// Lookup order matters: later finds search under _imgSlotBg, _btnPrice and _imgItemSlot,
		// so each of those parents must be found first.
		_btnPrice = AddInputDelegate<UIButton>(_imgSlotBg.transform, "_btnPrice", OnClickPrice);
		_txtPrice = FindChildComponent<SpriteText>(_btnPrice.transform, "_txtPrice");
		_imgPrice = FindChildComponent<PackedSprite>(_btnPrice.transform, "_imgPrice");
		_imgItemSlot = FindChildComponent<PackedSprite>(_imgSlotBg.transform, "_imgItemSlot");
		_btnSoldOut = FindChildComponent<UIButton>(_imgSlotBg.transform, "_btnSoldOut");
		_txtItemName = FindChildComponent<SpriteText>(_imgSlotBg.transform, "_txtItemName");
		_imgRecommend = FindChildComponent<PackedSprite>(_imgItemSlot.transform, "_imgRecommend");

		if (_btnSoldOut != null)	{
			_btnSoldOut.gameObject.SetActive( false );
		}

		if (_imgRecommend != null)
		{
			_imgRecommend.gameObject.SetActive( false );
		}

		// The price button starts disabled, so a tap does nothing until Setup enables it for a
		// slot that is not sold out.
		_btnPrice.controlIsEnabled = false;

		// The reward icon sits at the origin of the item slot at scale 1. Setup fills it, and the
		// null-slot path clears it.
		_uiItem = UIItem.Create (_imgItemSlot.transform, Vector2.zero, 1f);
	
	}

	/// <summary>
	/// A null slot is shown as sold out with blank texts, no price icon and no badge. Otherwise the
	/// slot's name, sold-out state, reward icon, price and recommend badge are rendered.
	/// </summary>
	public void Setup(TodayShopSlot slotInfo)
	{
		_slotInfo = slotInfo;
		_getHeroCoin = 0;

		if (_slotInfo != null) 
		{
			StringBuilder sb = new StringBuilder();

			// The name text becomes the item name followed by " X ". The confirmation popup also
			// receives this text as its argument.
			sb.Append (ItemTableInfo.GetItemInfo (_slotInfo._ItemCode).ItemName);
			sb.Append (" X ");

			_btnSoldOut.gameObject.SetActive( _slotInfo._SoldOut );
			_btnPrice.controlIsEnabled = _slotInfo._SoldOut == false;

			// A zero reward code means the slot gives hero coins. Grade and amount come from the
			// data-table row for _ItemCode, and _getHeroCoin keeps the amount for the tap handler.
			if (_slotInfo._GetItemCode == 0)
			{
				Constants.ItemGrade grade = (Constants.ItemGrade)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_slotInfo._ItemCode, "grade");
				_getHeroCoin = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_slotInfo._ItemCode, "get_herocoin");
				_uiItem.SetData( 150304, _getHeroCoin, (int)grade );
			}
			else
			{
				_uiItem.SetData (_slotInfo._GetItemCode, _slotInfo._GetAmount);
			}

			_txtItemName.Text = sb.ToString ();
			sb.Length = 0;

			if (_slotInfo._PriceType != TodayShopSlot.PriceType.None) {
				_imgPrice.gameObject.SetActive (true);
				// The price icon animation is picked by the enum name of the price type. "N0" adds
				// digit grouping and drops decimals, so 12500 shows as 12,500 under an English
				// culture.
				_imgPrice.PlayAnim (_slotInfo._PriceType.ToString());
				_txtPrice.Text = _slotInfo._Price.ToString ("N0");
			} else {
				_imgPrice.gameObject.SetActive (false);
				_txtPrice.Text = string.Empty;
			}

			_imgRecommend.gameObject.SetActive (_slotInfo._isRecommend);
		}else
		{
			_btnSoldOut.gameObject.SetActive( true );
			_imgPrice.gameObject.SetActive(false);
			_txtPrice.Text = string.Empty;
			_txtItemName.Text = string.Empty;
			if (_txtCount != null)
				_txtCount.Text = string.Empty;
			_imgRecommend.gameObject.SetActive (false);
			_uiItem.Clear ();
		}
	}

	/// <summary>
	/// Only a tap acts. A null slot, a sold-out slot, a slot with no price type, or a failed
	/// CheckEnableBuy ends the handler without a request.
	/// </summary>
	protected void OnClickPrice(ref POINTER_INFO ptr)
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			if (_slotInfo != null)
			{
				if (_slotInfo._SoldOut) 
				{	
				}
				else if (_slotInfo._PriceType != TodayShopSlot.PriceType.None)
				{
					if (CheckEnableBuy())
					{
						// A slot with a positive reward item and amount buys that item. Otherwise
						// a positive hero-coin amount from Setup buys coins, and with neither the
						// tap ends silently.
						if (_slotInfo._GetItemCode > 0 && _slotInfo._GetAmount > 0)
						{
							UISystemPopUp.Show( new SystemPopupInfo(
								920842006,
								() =>
								{
									// A seven-element array is passed as equipInvenSlotList, and
									// every entry stays zero.
									int[] equipInvenSlotList = new int[7];

									// The request carries the slot index, the reward item and
									// amount, the item's accumulate flag from the item table, the
									// price as a money array, and an all-zero hero-coin array.
									ProtocolManager.Instance.couponProtocol.RequestBuyTodayShop(
										_slotInfo._Index,
										0,
										_slotInfo._GetItemCode,
										_slotInfo._GetAmount,
										equipInvenSlotList,
										ItemTableInfo.GetItemInfo(_slotInfo._GetItemCode).IsAccumulateItem,
										GetMoneyArray(_slotInfo._PriceType, _slotInfo._Price),
										GetMoneyArray(TodayShopSlot.PriceType.HeroCoin, 0), (bool obj) =>
									{
										if (obj) {
											UISystemPopUp.Show( new SystemPopupInfo(
												920842005,
												null,
												UISystemPopUp.ButtonTextCode.OK), false);
										}
									} );
								},
								null,
								UISystemPopUp.ButtonTextCode.OK,
								UISystemPopUp.ButtonTextCode.Cancel,
								null,
								new string[1] { this._txtItemName.Text } ), false);
						}else if (_getHeroCoin > 0)
						{
							UISystemPopUp.Show( new SystemPopupInfo(
								920842006,
								() =>
								{
									int[] equipInvenSlotList = new int[7];
									// This is the same request without a reward item. Item code,
									// amount and accumulate flag are zero or false, and the
									// hero-coin money array carries _getHeroCoin.
									ProtocolManager.Instance.couponProtocol.RequestBuyTodayShop(_slotInfo._Index, 0, 0, 0, 
										equipInvenSlotList, 
										false,
										GetMoneyArray (_slotInfo._PriceType, _slotInfo._Price), 
										GetMoneyArray (TodayShopSlot.PriceType.HeroCoin, _getHeroCoin), (bool obj) =>
										{
											if (obj) {
												UISystemPopUp.Show( new SystemPopupInfo(
													920842005,
													null,
													UISystemPopUp.ButtonTextCode.OK), false);
											}
										} );
								},
								null,
								UISystemPopUp.ButtonTextCode.OK,
								UISystemPopUp.ButtonTextCode.Cancel,
								null,
								new string[1] { this._txtItemName.Text } ), false);
						}
					}				
				}
			}
		}
	}

	/// <summary>
	/// Builds a four-position money packet with the price in the slot for its currency: Gem first,
	/// Gold second, HeroCoin third, Powder fourth. For example, Gold with 500 gives (0, 500, 0, 0),
	/// and any other type gives all zeros.
	/// </summary>
	public ArrayList GetMoneyArray( TodayShopSlot.PriceType priceType, int price)
	{
		switch (priceType)
		{
			case TodayShopSlot.PriceType.Gem:
				return ProtocolBase.MakeMoneyPaket( price, 0, 0, 0 );

			case TodayShopSlot.PriceType.Gold:
				return ProtocolBase.MakeMoneyPaket( 0, price, 0, 0 );

			case TodayShopSlot.PriceType.HeroCoin:
				return ProtocolBase.MakeMoneyPaket( 0, 0, price, 0 );

			case TodayShopSlot.PriceType.Powder:
				return ProtocolBase.MakeMoneyPaket( 0, 0, 0, price );
		}
		return ProtocolBase.MakeMoneyPaket( 0, 0, 0, 0 );
	}

	/// <summary>
	/// Returns false only when the price exceeds the player's balance in that currency, so an equal
	/// price passes. Gem reads the user info, while the other currencies read the hero's info. Gem,
	/// Gold and HeroCoin shortfalls also open a popup, and any other price type returns true.
	/// </summary>
	public bool CheckEnableBuy()
	{
		switch (_slotInfo._PriceType)
		{
			case TodayShopSlot.PriceType.Gem:
				if( _slotInfo._Price > SingletonBase<GameInfo>.Instance._userInfo._Gem._Value )
				{
					UISystemPopUp.ShowNotEnoughGem( UICashShop.PopupGemShop );
					return false;
				}
				break;

			case TodayShopSlot.PriceType.Gold:
				if( _slotInfo._Price > SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value )
				{
					UISystemPopUp.ShowNotEnoughGold( UICashShop.PopupGoldShop );
					return false;
				}
				break;

			case TodayShopSlot.PriceType.HeroCoin:
				if( _slotInfo._Price > SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._HeroCoin._Value )
				{
					UISystemPopUp.ShowNotEnoughHeroCoin(null);
					return false;
				}
				break;

			case TodayShopSlot.PriceType.Powder:
				if( _slotInfo._Price> SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Powder._Value )
				{
					return false;
				}
				break;
		}

		return true;
	}
}
