/*
 * A pooled scroll-list child that shows two daily-shop items, top and bottom. Each half is a
 * ShopSlot that holds its widgets and the current item's tab, index, code and price.
 * SetChildObject binds the widgets once per child object and wires the buy and info buttons to
 * that ShopSlot's handlers. Callers fill each half through SetDataTopCont or SetDataBottomCont,
 * which set sale display, price, icon, buy state and level lock in that order. The info click
 * records the selection in DailyShopManager and opens a tooltip. The buy click checks funds, then
 * sends a buy request and marks the half as bought on success.
 */
using UnityEngine;

public class UIDailyShopSlotBase : UILItemChildContainerBase
{
	#region class
	/// <summary>
	/// TOP and BOTTOM index _groupSlot, in the same order as nameList in SetChildObject.
	/// </summary>
	public enum eCONTAINER_TYPE
	{
		TOP = 0,
		BOTTOM,
		MAX,
	}


	/// <summary>
	/// One half of the slot: its widget references plus the item state that the click handlers
	/// read.
	/// </summary>
	public class ShopSlot
	{
		#region Method
		/// <summary>
		/// The icon helper is created once at _slotPos and added to root. _price is recomputed from
		/// the sale flag on every call, so OnClickBuy compares against the price that is shown.
		/// </summary>
		public void SetIcon(int code, int cnt, Constants.RewardType t, UILItemRoot root)
		{
			if (_uiIcon == null)
			{
				_uiIcon = UIIconHelper.Create(_slotPos, Vector2.zero);
				root.AddChildren(_uiIcon.gameObject);
			}

			if(_isSale)
			{
				_price = ShopDataTable.GetData(_code).GetPriceSaleMoneyValue;
			}
			else
			{
				_price = ShopDataTable.GetData(_code).GetPriceMoneyValue;
			}

			_uiIcon.SetData(code, cnt);

			string tmpIconDefaultName = _uiIcon.GetIconDefaultName();
			if (tmpIconDefaultName == string.Empty)
			{
				return;
			}

			// Skips adding the icon object when root already has a child with that name.
			if (root.transform.FindChild(tmpIconDefaultName) != null)
			{
				return;
			}

			GameObject icon = _uiIcon.GetIcon();
			if (icon == null)
			{
				return;
			}

			root.AddChildren(icon);
		}

		/// <summary>
		/// Acts only on release. The tooltip is parented to the open UIDailyShop container when one
		/// exists; otherwise the parent is null.
		/// </summary>
		public void OnClickInfo(ref POINTER_INFO ptr)
		{
			if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
			{
				return;
			}

			if (_uiIcon == null)
			{
				return;
			}

			Transform trParents = null;

			if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIDailyShop.GetDefaultName()) == true)
			{
				trParents = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIDailyShop>(UIDailyShop.GetDefaultName()).transform;
			}

			// _tab is stored zero-based while shop types start at tab + 1, so _tab 0 becomes
			// eSHOP_TYPE value 1. This slot's OnClickBuy is handed to the manager as _buyCmd.
			SingletonGameObjectBase<DailyShopManager>.Instance.SetSelectedItem((DailyShopManager.eSHOP_TYPE)(_tab + 1), _idx, _code, _price);
			SingletonGameObjectBase<DailyShopManager>.Instance._buyCmd = OnClickBuy;


			// Icon types other than item, pet and rune open no tooltip.
			switch(_uiIcon.GetIconType())
			{
				case eIconType.eItem:
					{
						SingletonGameObjectBase<TooltipManager>.Instance.SetItemTooltip(_uiIcon._uiItem._item,
							eUI_TYPE.DAILY_SHOP, trParents);
					}
					break;
				case eIconType.ePet:
					{
						SingletonGameObjectBase<TooltipManager>.Instance.SetPetTooltip(_uiIcon._uiPet,
							   eUI_TYPE.DAILY_SHOP , trParents);
					}
					break;

				case eIconType.eRune:
					{
						SingletonGameObjectBase<TooltipManager>.Instance.SetRuneTooltip(_uiIcon._uiRune._Rune,
							eUI_TYPE.DAILY_SHOP, trParents);
					}
					break;
			}
		}

		public void OnClickBuy(ref POINTER_INFO ptr)
		{
			if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
			{
				return;
			}

			// A negative index means no item is assigned, so nothing is sent.
			if (_idx < 0)
			{
				return;
			}

			int nPriceKind = ShopDataTable.GetData(_code).GetPriceMoneyType;
			// Compares the cached _price with the player's holdings in the item's price currency.
			// When short, a popup that depends on the shop type is shown and no request is sent.
			if (_price > SingletonGameObjectBase<DailyShopManager>.Instance.GetMyProperty((Constants.RewardType)nPriceKind))
			{
				DailyShopManager.eSHOP_TYPE shopType = (DailyShopManager.eSHOP_TYPE)ShopDataTable.GetData(_code).ShppType;
				switch(shopType)
				{
					case DailyShopManager.eSHOP_TYPE.Luxury:
					{
						// Price kind 1 shows the gem popup; any other kind shows the gold popup.
						if(nPriceKind == 1)
						{
							UISystemPopUp.ShowNotEnoughGem(UICashShop.PopupGemShop);
						}
						else
						{
							UISystemPopUp.ShowNotEnoughGold(UICashShop.PopupGoldShop);
						}
					}
					break;

					case DailyShopManager.eSHOP_TYPE.Alchemy:
					{
						// Price kind 4 picks the premium powder message. Both branches offer to
						// open equipment extraction.
						if (nPriceKind == 4)
						{
							UISystemPopUp.ShowNotEnoughCoin(SystemMentTextCode.NotEnoughPowder_Premium,
								() => SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.EquipExtract));
						}
						else
						{
							UISystemPopUp.ShowNotEnoughCoin(SystemMentTextCode.NotEnoughPowder, 
								() => SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.EquipExtract));
						}
					}
					break;

					case DailyShopManager.eSHOP_TYPE.SyncPvp:
					{
						UISystemPopUp.ShowNotEnoughCoin(SystemMentTextCode.NotEnoughSyncPvpCoin,
							() => SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.PVP));
					}
					break;

					case DailyShopManager.eSHOP_TYPE.ASyncPvp:
					{
						UISystemPopUp.ShowNotEnoughCoin(SystemMentTextCode.NotEnoughASyncPvpCoin,
						   () => SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.AsyncPvp));
					}
					break;

					case DailyShopManager.eSHOP_TYPE.Friend:
					{
						UISystemPopUp.ShowNotEnoughCoin(SystemMentTextCode.NotEnoughFriendCoin,
						   () => SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.WorldMapWindow));
					}
					break;

					case DailyShopManager.eSHOP_TYPE.Guild:
					{
						// The guild shop only shows a confirmation message and offers no redirect.
						UISystemFadeOutPopUp.Confirm(920842013);
					}
					break;
				}
				
				return;
			}

			// On success the manager refreshes its data, and the half is switched to the bought
			// state. That state matches what SetBuyAble(false) sets: overlay shown, both buttons
			// disabled.
			ProtocolManager.Instance.dailyShopProtocol.ReqBuy(_tab + 1, _idx, (res) =>
			{
				if (res == false)
				{
					return;
				}

				SingletonGameObjectBase<DailyShopManager>.Instance.
					BuyItemRefresh((DailyShopManager.eSHOP_TYPE)(_tab + 1), _idx);

				_groupBuyInfo.gameObject.SetActive(true);
				_btnBuy.controlIsEnabled = false;
				_btnInfo.controlIsEnabled = false;
				UISystemFadeOutPopUp.Confirm(920842005);
			});
		}
		#endregion Method

		#region Variable
		/// <summary>
		/// Zero-based tab; it is sent to the server and manager as _tab + 1.
		/// </summary>
		public int _tab ;
		public int _idx;
		public int _code ;
		public bool _isSale;

		/// <summary>
		/// The sale or regular price, set in SetIcon.
		/// </summary>
		public int _price;

		public Transform _parent;

		public UIButton _btnBuy;
		public UIButton _btnInfo;
		public PackedSprite _imgIcon;
		public UIText _txtPrice;
		public Transform _slotPos;
		public UIIconHelper _uiIcon;

		public Transform _groupSale;
		public PackedSprite _imgSaleIcon;
		public UIText _txtSalePrice;

		public Transform _groupBuyInfo;

		public Transform _groupLevelLock;
		public UIText _txtLockMent;

		public long _saleStartTime;
		public long _saleEndTime;
		#endregion
	}
	#endregion class

	#region Constructor
	public UIDailyShopSlotBase(string name, UILItemRoot itemRoot, Vector3 position)
	: base(name, itemRoot, position)
	{
		
	}
	#endregion

	#region Internal Method
	/// <summary>
	/// Returns the child's UIDailyShopSlot to the pool under its type name and releases its path
	/// key. If _root was not bound yet, it is looked up on the child first.
	/// </summary>
	protected override void DetachChildObject()
	{
		if (_root == null)
		{
			_root = _child.GetComponent<UIDailyShopSlot>() ;
		}

		if (_root != null)
		{
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIDailyShopSlot).ToString(), _root);
			_root.TryUnloadPathKey();
		}
	}

	protected override int GetChildObjectPathKey()
	{
		return UIDailyShopSlot.GetPrefabPathKey();
	}

	protected override GameObject GetChildResource()
	{
		// The pooled object is cast to UIDailyShopSlot, so anything of another type yields null.
		UIDailyShopSlot groupUIRoot = SingletonGameObjectBase<PrefabPoolManager>.Instance.
			GetResource(typeof(UIDailyShopSlot).ToString()) as UIDailyShopSlot;

		return groupUIRoot == null ? null : groupUIRoot.gameObject;
	}

	protected override void SetChildObject()
	{
		if (_child == null)
		{
			return;
		}

		// Widgets are bound once per child; the child already bound here is not bound again, which
		// would register the click handlers twice.
		if (_root != null && _root == _child.GetComponent<UIDailyShopSlot>())
		{
			return;
		}

		_root = _child.GetComponent<UIDailyShopSlot>();

		// Index 0 is bound to "_groupTop" and index 1 to "_groupBottom", matching eCONTAINER_TYPE.
		_groupSlot = new ShopSlot[2];

		string[] nameList = new string[]
		{
			"_groupTop", "_groupBottom",
		};

		
		Transform tmpTr = null;
		for(int i = 0 ; i < _groupSlot.Length; ++i)
		{
			_groupSlot[i] = new ShopSlot();
			_groupSlot[i]._parent = UIContainerRoot.FindChildComponent<Transform>(_root.transform, nameList[i]);

			_groupSlot[i]._btnBuy = UIContainerRoot.SetInputDelegate<UIButton>(_groupSlot[i]._parent, "_btnBuy",
				_groupSlot[i].OnClickBuy);
			_groupSlot[i]._groupBuyInfo = UIContainerRoot.FindChildComponent<Transform>(_groupSlot[i]._parent, "_groupBuy");

			_groupSlot[i]._btnInfo = UIContainerRoot.SetInputDelegate<UIButton>(_groupSlot[i]._parent, "_btnInfo", _groupSlot[i].OnClickInfo); 

			// The lock group is the transform of "_imgLockBG", and the lock text is found beneath
			// it.
			_groupSlot[i]._groupLevelLock = UIContainerRoot.FindChildComponent<PackedSprite>(_groupSlot[i]._parent, "_imgLockBG").transform;
			_groupSlot[i]._txtLockMent = UIContainerRoot.FindChildComponent<UIText>(_groupSlot[i]._groupLevelLock, "_txtLock");

			_groupSlot[i]._groupSale = UIContainerRoot.FindChildComponent<Transform>(_groupSlot[i]._parent, "_groupSale");

			// The sale icon and sale-group price text sit under the sale group's "_imgBG". The
			// regular price widgets sit under the buy button.
			tmpTr = UIContainerRoot.FindChildComponent<PackedSprite>(_groupSlot[i]._groupSale, "_imgBG").transform;
			_groupSlot[i]._imgSaleIcon = UIContainerRoot.FindChildComponent<PackedSprite>(tmpTr, "_imgIcon");
			_groupSlot[i]._txtSalePrice = UIContainerRoot.FindChildComponent<UIText>(tmpTr, "_txtPrice");

			_groupSlot[i]._slotPos = UIContainerRoot.FindChildComponent<Transform>(_groupSlot[i]._parent, "_slotItem");

			tmpTr = _groupSlot[i]._btnBuy.transform;
			
			_groupSlot[i]._imgIcon = UIContainerRoot.FindChildComponent<PackedSprite>(tmpTr, "_imgIcon");
			_groupSlot[i]._txtPrice = UIContainerRoot.FindChildComponent<UIText>(tmpTr, "_txtPrice");
		}
	}

	/// <summary>
	/// Refreshes the clipping rect of the owning root and clears _isInit.
	/// </summary>
	protected override void Initialize()
	{
		_uiLitemRoot.RefreshClipedRect();

		_isInit = false;
	}
	#endregion 


	#region Method
	public void SetActive(bool active)
	{
		if (_root == null)
		{
			return;
		}

		_root.gameObject.SetActive(active);
	}

	public void SetDataTopCont(ShopData data, int curTab)
	{
		SetData(eCONTAINER_TYPE.TOP, data, curTab);
	}

	public void SetDataBottomCont(ShopData data, int curTab)
	{
		SetData(eCONTAINER_TYPE.BOTTOM, data, curTab);
	}
		
	/// <summary>
	/// Hides one half. SetData makes it active again.
	/// </summary>
	public void DisableSlot(eCONTAINER_TYPE t)
	{
		_groupSlot[(int)t]._parent.gameObject.SetActive(false);
	}

	/// <summary>
	/// Order matters here. SetIcon sets _price for OnClickBuy, and IsLevelLock runs after
	/// SetBuyAble so a level lock can disable a buy button that SetBuyAble enabled.
	/// </summary>
	private void SetData(eCONTAINER_TYPE t, ShopData data, int curTab)
	{
		ShopSlot cont = _groupSlot[(int)t];
		if(cont == null)
		{
			return;
		}
		cont._parent.gameObject.SetActive(true);
		cont._idx = data._idx;
		cont._tab = curTab;
		cont._code = data._item;

		// _isSale 1 means the item is on sale; any other value means regular price.
		cont._isSale = data._isSale == 1 ? true : false;
		
		SetSaleInfo(cont, cont._code);
		SetPrice(cont, cont._code, cont._isSale);
		SetIcon(cont, cont._code);

		// _buy of 0 marks the item as not yet bought, so it can be bought.
		SetBuyAble(cont, data._buy == 0);

		// The price text is hidden while the level lock is shown.
		cont._txtPrice.gameObject.SetActive(!IsLevelLock(cont));
	}

	private void SetIcon(ShopSlot data, int code)
	{
		int nPKind = ShopDataTable.GetData(code).GetRewardType;
		int nHeroCode = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode;
		// The reward code depends on the hero's class code, so the same shop entry can show
		// different items per class.
		int nPCode = ShopDataTable.GetData(code).GetRewardCode(nHeroCode);
		int nPCount = ShopDataTable.GetData(code).GetRewardCount;

		data.SetIcon(nPCode, nPCount, (Constants.RewardType)nPKind, _uiLitemRoot);
	}

	/// <summary>
	/// Writes the sale or regular price. The text turns red (255, 44, 44) when the price exceeds
	/// holdings and white otherwise.
	/// </summary>
	private void SetPrice(ShopSlot data, int code, bool sale)
	{
		int nKind = ShopDataTable.GetData(code).GetPriceMoneyType;
		int price = 0;
		if(sale)
		{
			price = ShopDataTable.GetData(code).GetPriceSaleMoneyValue;
		}
		else
		{
			price = ShopDataTable.GetData(code).GetPriceMoneyValue;
		}


		int myValue = SingletonGameObjectBase<DailyShopManager>.Instance.GetMyProperty((Constants.RewardType)nKind);

		if (price > myValue)
		{
			data._txtPrice.SetFontColor(255, 44, 44, 255);
		}
		else
		{
			data._txtPrice.SetFontColor(255, 255, 255, 255);
		}

		data._txtPrice.Text = price.ToString() ;

		// The currency frame is money type minus one; for example, type 1 plays frame 0.
		data._imgIcon.PlayAnim(nKind - 1);
	}

	/// <summary>
	/// Shows the sale group only for sale items and fills it with the regular price, alongside the
	/// sale price that SetPrice writes.
	/// </summary>
	private void SetSaleInfo(ShopSlot data, int code)
	{
		data._groupSale.gameObject.SetActive(false);

		if(!data._isSale)
		{
			return;
		}
		data._groupSale.gameObject.SetActive(true);

		int nPriceType = ShopDataTable.GetData(code).GetPriceMoneyType;
		int nPrice = ShopDataTable.GetData(code).GetPriceMoneyValue;

		data._txtSalePrice.Text = nPrice.ToString();

		data._imgSaleIcon.PlayAnim(nPriceType - 1);
	}

	private void SetBuyAble(ShopSlot data, bool buyable)
	{
		// The bought overlay is shown exactly when buying is disabled.
		data._groupBuyInfo.gameObject.SetActive(!buyable);

		data._btnBuy.controlIsEnabled = buyable;
		data._btnInfo.controlIsEnabled = buyable;
	}

	/// <summary>
	/// Reads "need_level" for the item code. If the hero's normal level is below it, the message is
	/// filled with that level, only the buy button is disabled and the lock group is shown.
	/// Otherwise the lock group is hidden.
	/// </summary>
	bool IsLevelLock(ShopSlot data)
	{
		int needLv = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(data._code, "need_level");
		if (CharacterManager.GetHeroLevel(LevelType.Normal) < needLv)
		{
			string ment = LocalizationUtil.GetMent(920254707);
			string result = GameUtil.InsertName(ment, new string[] { needLv.ToString() });

			data._txtLockMent.Text = result;
			data._btnBuy.controlIsEnabled = false;

			data._groupLevelLock.gameObject.SetActive(true);
			return true;
		}
		
		data._groupLevelLock.gameObject.SetActive(false);
		return false;
	}
	#endregion

	#region Variable
	private UIDailyShopSlot _root;

	private ShopSlot[] _groupSlot;
	#endregion Variable
}
