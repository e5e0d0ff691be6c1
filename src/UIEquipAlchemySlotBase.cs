/*
 * Fills one list row with up to two alchemy offers, each shown as an item icon with its price, an
 * optional sale price and buttons that open a tooltip. InserItem stores the two row codes in
 * _slotData and enables the child object. SetChildObject finds each slot's widgets by name into
 * _slotUI, and Initialize then reads prices, rewards and sale values from the OBTARIX data table
 * for each code. Clicks on the frame, buy and tooltip buttons go through OnClickItemPowder, and a
 * press on the item icon goes through CmdEquipAlchemySlotSelect to SelectItem; both end in the
 * parent window's SetToolTip. When the child is detached, its UIEquipAlchemySlot component goes
 * back to PrefabPoolManager under the same key that GetChildResource reads from.
 */
using UnityEngine;

public class UIEquipAlchemySlotBase : UILItemChildContainerBase
{
	/// <summary>
	/// Matches the two codes InserItem writes into indexes 0 and 1; every per-slot loop and array
	/// in this class is sized by it.
	/// </summary>
	public const int SlotCount = 2;

	/// <summary>
	/// Cached component of the child prefab; DetachChildObject looks it up from _child when it has
	/// not been cached yet.
	/// </summary>
	protected UIEquipAlchemySlot _uiRoot;

	public UIEquipAlchemySlotBase (string name, UILItemRoot itemRoot, Vector3 position)
			: base (name, itemRoot, position)
	{
	}

	/// <summary>
	/// Command bound to one slot's item icon, so that a press reports that slot's index back to the
	/// owning window.
	/// </summary>
	public class CmdEquipAlchemySlotSelect : CommandPattern
	{
		private UIEquipAlchemySlotBase _wnd;
		private int _idx;

		public CmdEquipAlchemySlotSelect (UIEquipAlchemySlotBase wnd, int idx)
		{
			_wnd = wnd;
			_idx = idx;
		}

		public override void execute ()
		{
			if (_wnd != null) {
				_wnd.SelectItem (_idx);
			}
		}
	}

	protected override void DetachChildObject ()
	{
		// Uses the cached component when there is one; otherwise it reads the component from
		// _child.
		if (_uiRoot == null) {
			_uiRoot = _child.GetComponent<UIEquipAlchemySlot> ();
		}
		if (_uiRoot != null) {
			// The pool key is the type's name string, the same key GetChildResource reads, so an
			// instance returned here can be handed out again by that method.
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab (typeof(UIEquipAlchemySlot).ToString (), _uiRoot);
			_uiRoot.TryUnloadPathKey ();
		}
	}

	protected override int GetChildObjectPathKey ()
	{
		return UIEquipAlchemySlot.GetPrefabPathKey ();
	}

	protected override GameObject GetChildResource ()
	{
		// A pooled object that is not a UIEquipAlchemySlot fails the as cast and gives a null
		// return, the same as a null result from the pool.
		var resource = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource (typeof(UIEquipAlchemySlot).ToString ()) as UIEquipAlchemySlot;

		if (resource == null) {
			return null;
		}
		return resource.gameObject;
	}

	protected override void SetChildObject ()
	{
		if (_child == null) {
			return;
		}
		
		_uiRoot = _child.GetComponent<UIEquipAlchemySlot> ();

		// The array is created once, and each slot entry is overwritten on every call.
		if (_slotUI == null) {
			_slotUI = new UIEquipAlchemySlotBase.SlotUI[SlotCount];
		}

		for (int i = 0; i < SlotCount; i++) {

			// SlotUI is a struct, so it is filled as a local copy and only takes effect when it is
			// stored into _slotUI[i] at the end of the loop.
			SlotUI slotUI = new SlotUI ();


			// Names that identify a slot carry its index as a suffix. For example, i = 1 finds
			// "_btnSlotBg1" and then "_btnSlotFrame1" under it. Names searched inside that frame
			// need no suffix because each frame is its own subtree.
			slotUI._btnSlotBg = UIContainerRoot.FindChildComponent<BTButton> (_child.transform, "_btnSlotBg" + i);

			// When the background is not found, the slot is stored with all widget fields left
			// null.
			if (null != slotUI._btnSlotBg) {
				slotUI._btnSlotFrame = UIContainerRoot.FindChildComponent<UIButton> (slotUI._btnSlotBg.transform, "_btnSlotFrame" + i);

				slotUI._imgItemBg = UIContainerRoot.FindChildComponent<PackedSprite> (slotUI._btnSlotFrame.transform, "_imgItemBg");
				slotUI._btnItemBuy = UIContainerRoot.FindChildComponent<UIButton> (slotUI._btnSlotFrame.transform, "_btnItemBuy" + i);

				if (null != slotUI._btnItemBuy) {
					slotUI._txtItemValue = UIContainerRoot.FindChildComponent<SpriteText> (slotUI._btnItemBuy.transform, "_txtItemValue");
					slotUI._iconItemPowder = UIContainerRoot.FindChildComponent<PackedSprite> (slotUI._btnItemBuy.transform, "_iconItemPowder");
				}

				slotUI._btnItemToolTip = UIContainerRoot.FindChildComponent<UIButton> (slotUI._btnSlotFrame.transform, "_btnItemToolTip" + i);


				slotUI._btnSaleBoxBg = UIContainerRoot.FindChildComponent<BTButton> (slotUI._btnSlotFrame.transform, "_btnSaleBoxBg");

				if (null != slotUI._btnSaleBoxBg) {
					slotUI._iconSaleItemPowder = UIContainerRoot.FindChildComponent<PackedSprite> (slotUI._btnSaleBoxBg.transform, "_iconSaleItemPowder");
					slotUI._txtItemOriginValue = UIContainerRoot.FindChildComponent<SpriteText> (slotUI._btnSaleBoxBg.transform, "_txtItemOriginValue");
					slotUI._imgItemSaleLine = UIContainerRoot.FindChildComponent<PackedSprite> (slotUI._btnSaleBoxBg.transform, "_imgItemSaleLine");
				}

				slotUI._imgItemSaleMark = UIContainerRoot.FindChildComponent<PackedSprite> (slotUI._btnSlotFrame.transform, "_imgItemSaleMark");
				slotUI._iconItemSlot = UIContainerRoot.FindChildComponent<Transform> (slotUI._btnSlotFrame.transform, "_iconItemSlot");

				slotUI._btnItemSoldBg = UIContainerRoot.FindChildComponent<BTButton> (slotUI._btnSlotBg.transform, "_btnItemSoldBg");

				if (null != slotUI._btnItemSoldBg) {
					slotUI._imgItemSoldTex = UIContainerRoot.FindChildComponent<PackedSprite> (slotUI._btnItemSoldBg.transform, "_imgItemSoldTex");
				}


				if (slotUI._uiItem == null) {
					// An icon already under the slot anchor is reused as found. The select
					// command, click sound, click action and registration with the row root are
					// only applied to a newly created one.
					UIItem uiItem = UIContainerRoot.FindChildComponent<UIItem> (slotUI._iconItemSlot, "UIItem");

					if (uiItem == null) {
						slotUI._uiItem = UIItem.Create (slotUI._iconItemSlot, Vector2.zero, 1.0f);
						// Binds the loop index so the press reports this slot; each slot gets its
						// own command object.
						slotUI._uiItem.SetCmdLBtnDown (new CmdEquipAlchemySlotSelect (this, i));
						slotUI._uiItem.SetClickSound (UIConstants.UISound.button_basic);
						slotUI._uiItem.SetClickAction (slotUI._btnSlotFrame.transform);
						_uiLitemRoot.AddChildren (slotUI._uiItem.gameObject);
					} else {
						slotUI._uiItem = uiItem;
					}
				}

				// All three buttons share one handler, which reads the slot index from the last
				// character of the clicked object's name, so these object names must end in the
				// slot digit.
				slotUI._btnSlotFrame.SetInputDelegate (OnClickItemPowder);
				slotUI._btnItemToolTip.SetInputDelegate (OnClickItemPowder);
				slotUI._btnItemBuy.SetInputDelegate (OnClickItemPowder);
			}
			_slotUI [i] = slotUI;
		}
	}

	protected override void Initialize ()
	{
		// SetItemBtnState indexes both _slotUI and _slotData, so SetChildObject and InserItem must
		// both have run before this.
		SetItemBtnState ();
	}


	#region SLOT_INFO

	/// <summary>
	/// Per-slot values: _code is the data-table row key given to InserItem, and the other fields
	/// are read from that row in SetItemBtnState.
	/// </summary>
	private struct SlotData
	{
		public int _code;
		public int _powder;
		public int _premiumPowder;
		public int _itemCode;
		public int _itemInfoCode;
		public int _itemCount;
	}

	/// <summary>
	/// References to one slot's widgets. Copying the struct copies the references, so calls made
	/// through a copy still act on the shown objects.
	/// </summary>
	private struct SlotUI
	{
		public UIItem _uiItem;

		public BTButton _btnSlotBg;
		public UIButton _btnSlotFrame;
		public PackedSprite _imgItemBg;
		public UIButton _btnItemBuy;
		public SpriteText _txtItemValue;
		public PackedSprite _iconItemPowder;
		public UIButton _btnItemToolTip;
		public BTButton _btnSaleBoxBg;
		public PackedSprite _iconSaleItemPowder;
		public SpriteText _txtItemOriginValue;
		public PackedSprite _imgItemSaleLine;
		public PackedSprite _imgItemSaleMark;
		public Transform _iconItemSlot;

		public BTButton _btnItemSoldBg;
		public PackedSprite _imgItemSoldTex;
	}

	#endregion


	private UIEquipAlchemySlotBase.SlotUI[] _slotUI;
	private UIEquipAlchemySlotBase.SlotData[] _slotData;
	protected UIEquipAlchemy _uiParent;



	/// <summary>
	/// A new _slotData replaces the old one on each call, dropping earlier prices, and a code of
	/// zero or below hides that slot when the row is drawn. The data and the init flag are set
	/// before EnableChildObject is called.
	/// </summary>
	public void InserItem (UIEquipAlchemy uiParent, int alchemy1Code, int alchemy2Code)
	{
		_uiParent = uiParent;

		_slotData = new UIEquipAlchemySlotBase.SlotData[SlotCount];
		_slotData [0]._code = alchemy1Code;
		_slotData [1]._code = alchemy2Code;

		_isInit = true;
		EnableChildObject ();

		_uiLitemRoot.RefreshClipedRect ();
	}

	private void SetItemBtnState ()
	{
		if (_child == null) {
			return;
		}

		for (int i = 0; i < SlotCount; i++) {

			// Clears texts, currency icon frames and the item icon first, so nothing from an
			// earlier draw stays in the slot.
			ResetUI (i);

			if (_slotData [i]._code <= 0) {
				_slotUI [i]._btnSlotBg.gameObject.SetActive (false);
				continue;
			}

			// data is a struct copy, so the table values read below reach _slotData only through
			// the write-back at the end of the loop.
			SlotData data = _slotData [i];
			SlotUI slotUI = _slotUI [i];

			_slotUI [i]._btnSlotBg.gameObject.SetActive (true);

			int code = data._code;

			data._powder = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData (code, "price_powder");
			data._premiumPowder = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData (code, "price_ccoin");

			int origValue = 0;

			// A powder price takes precedence: the currency icon shows frame 0 with that price,
			// otherwise frame 1 with the premium price. For example, price_powder 0 and
			// price_ccoin 300 give frame 1 and 300.
			if (data._powder > 0) {
				slotUI._iconItemPowder.PlayAnim (0);
				origValue = data._powder;
			}
			else {
				slotUI._iconItemPowder.PlayAnim (1);
				origValue = data._premiumPowder;
			}


			data._itemCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData (code, "get_equip_code");
			data._itemInfoCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData (code, "get_equip_info");
			data._itemCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData (code, "get_item_count");

			int itemCode = data._itemCode;

			slotUI._uiItem.SetData (itemCode, data._itemCount);

			// 판매 
			int salePrice1 = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData (code, "sale_price_powder");
			int salePrice2 = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData (code, "sale_price_ccoin");

			// The powder sale price is checked before the premium one. A sale shows the regular
			// price in the origin text and the sale price in the value text, with the sale mark
			// on. For example, a regular 300 with sale_price_ccoin 200 shows 300 and 200.
			if (salePrice1 > 0) {
				slotUI._txtItemOriginValue.Text = origValue.ToString ();
				slotUI._txtItemValue.Text = salePrice1.ToString ();
				slotUI._iconSaleItemPowder.PlayAnim (0);
				slotUI._imgItemSaleMark.gameObject.SetActive (true);
			} else if (salePrice2 > 0) {
				slotUI._txtItemOriginValue.Text = origValue.ToString ();
				slotUI._txtItemValue.Text = salePrice2.ToString ();
				slotUI._iconSaleItemPowder.PlayAnim (1);
				slotUI._imgItemSaleMark.gameObject.SetActive (true);
			} else {
				slotUI._txtItemValue.Text = origValue.ToString ();
				slotUI._imgItemSaleMark.gameObject.SetActive (false);
			}

			_slotData [i] = data;
		}

		// Clipping is refreshed once, after every slot has been shown or hidden.
		_uiLitemRoot.RefreshClipedRect ();
	}
	
	private void SetPriceText (string price, int stopIndex = 0)
	{
	}

	/// <summary>
	/// Returns the slot's texts to empty and both currency icons to frame 0, then clears the item
	/// icon when the slot has one.
	/// </summary>
	private void ResetUI (int index)
	{
		if (_child == null) {
			return;
		}

		SlotUI slotUI = _slotUI [index];

		slotUI._txtItemOriginValue.Text = string.Empty;
		slotUI._txtItemValue.Text = string.Empty;
		slotUI._iconItemPowder.PlayAnim (0);
		slotUI._iconSaleItemPowder.PlayAnim (0);

		if (slotUI._uiItem == null) {
			return;
		}

		slotUI._uiItem.Clear ();
	}

	public void OnClickItemPowder (ref POINTER_INFO ptr)
	{
		// Acts only on release. The slot index comes from the last character of the clicked
		// object's name, so "_btnItemBuy1" gives 1; a name not ending in a digit is logged and
		// ignored.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE) {

			string name = ptr.targetObj.name;
			string sub = name.Substring (name.Length - 1, 1);

			int idx = 0;

			if (false == int.TryParse (sub, out idx)) {
				Debug.LogError ("name parse error. name : " + name + " sub : " + sub);
				return;
			}

			if (_uiParent == null) {
				Debug.LogError ("_uiParent is null");
				return;
			}

			// A single character parses only as 0 through 9, so only an index past the end of the
			// two-slot array needs this check.
			if (_slotData.Length <= idx) {
				Debug.LogError ("_slotData.Length <= idx. length : " + _slotData.Length + " idx : " + idx);
				return;
			}

			// An empty slot ignores the click without sound or animation.
			if (_slotData [idx]._code <= 0) {
				return;
			}

			UIContainerRoot.PlayClickAction (ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound (UIConstants.UISound.button_basic, 1.0f, false);
			_uiParent.SetToolTip (_slotData [idx]._code);
		}
	}

	/// <summary>
	/// Handles a press on the item icon. It makes the same checks as OnClickItemPowder but has no
	/// name parsing. It plays no sound or click animation here, because a newly created icon gets
	/// its own click sound in SetChildObject.
	/// </summary>
	public void SelectItem (int idx)
	{
		if (_uiParent == null) {
			Debug.LogError ("_uiParent is null");
			return;
		}

		if (_slotData.Length <= idx) {
			Debug.LogError ("_slotData.Length <= idx. length : " + _slotData.Length + " idx : " + idx);
			return;
		}

		if (_slotData [idx]._code <= 0) {
			return;
		}

		_uiParent.SetToolTip (_slotData [idx]._code);
	}
	
}
