/*
 * Shows a pop-up tooltip for one costume item: its icon, name, up to three option lines and one
 * action button out of equip, unequip and buy. Create builds it hidden under a parent. SetData
 * fills every part from the item and shows it, and SetPurcharseInfo stores what the buy button
 * sends. Each button sends its request or purchase through a manager and then hides the tooltip,
 * while closing destroys the container by its name.
 */
using UnityEngine;

public class UICostumeTooltip : UIContainerBase
{
	public enum BTN_STATE
	{
		EQUIP,
		UNEQUIP,
		Buy,
	}

	readonly int OPTION_MAX = 3;
	readonly int BTN_MAX = 3;

	UIText _txtItemName;
	Option[] _options;
	BTButton[] _btn;
	UIItem _uiItem;
	UIText _txtEquip;

	EquipmentItem _item;
	System.Action _cmd;

	int _purchaseCode;
	int _purchasePrice;
	int _purchasePriceType;

	public static string GetDefaultName()
	{
		return "UICostumeTooltip";
	}

	public static UICostumeTooltip Create(Transform parent, Vector2 pos)
	{
		// The parent's name is appended, so tooltips created under different parents get distinct
		// container names.
		UICostumeTooltip container = Create<UICostumeTooltip>(GetDefaultName() + "-" + parent.name, 568335, false);

		container.transform.parent = parent;
		container.transform.localPosition = new Vector3(pos.x, pos.y, -200.0f);
		container.transform.localRotation = new Quaternion(0, 0, 0, 0.0f);

		// Starts hidden; SetData makes it visible only once a non-null item is given.
		container.transform.gameObject.SetActive(false);

		return container;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	protected override void _Awake()
	{
	}

	public override void OnInputBack()
	{
		Close();
	}

	protected override void SetChild()
	{
		base.SetChild();

		// UI 셋팅
		Transform imgBG = UIContainerRoot.FindChildComponent<BTButton>(transform, "_imgBG").transform;

		UIContainerRoot.TransformEffect(imgBG.transform, null);

		// item name
		_txtItemName = UIContainerRoot.FindChildComponent<UIText>(imgBG, "_txtName");

		Transform groupOption = UIContainerRoot.FindChildComponent<Transform>(imgBG, "_groupOption");
		_options = new Option[OPTION_MAX];
		for (int i = 0; i < _options.Length; i++)
		{
			_options[i] = new Option();
			// Option slots are looked up by index as _imgOption_0 to _imgOption_2, and each text
			// is searched for under its own image.
			_options[i]._imgOption = UIContainerRoot.FindChildComponent<PackedSprite>(groupOption, "_imgOption_" + i);
			_options[i]._txtOption = UIContainerRoot.FindChildComponent<UIText>(_options[i]._imgOption.transform, "_txtOption");
		}


		// Names and handlers are paired by index, so slot 0 is equip, 1 unequip and 2 buy, which
		// matches the BTN_STATE order and the indices SetButton uses.
		string[] btnNames = new string[]{		"_btnEquip" , "_btnUnEquip" , "_btnBuy" };
		EZInputDelegate[] dels = new EZInputDelegate[]{
			OnClickEquip ,
			OnClickUnEquip,
			OnClickBuy
		};

		_btn = new BTButton[BTN_MAX];
		for (int i = 0; i < _btn.Length; i++)
		{
			_btn[i] = UIContainerRoot.SetInputDelegate<BTButton>(imgBG, btnNames[i], dels[i]);

		}

		Transform group = UIContainerRoot.FindChildComponent<Transform>(imgBG, "_slotItem");
		_uiItem = UIItem.Create(group, Vector2.zero, 1f);

		// _btnOutRange is found on the root rather than under _imgBG; a tap on it hides the
		// tooltip without destroying it.
		UIContainerRoot.SetInputDelegate<BTButton>(transform, "_btnOutRange", OnClickClose);

		Open();


	}

	protected override void CloseProccess()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name, null);
	}

	public void SetData(EquipmentItem item)
	{
		// A null item hides the tooltip and leaves the previous _item in place.
		SetVisible(item != null);

		if (item == null)
			return;

		_item = item;
		SetIcon();
		SetName();
		SetOption();
		SetButton();
	}


	/// <summary>
	/// Must be called before a buy tap; until then OnClickBuy sends zero for code, price and type.
	/// </summary>
	public void SetPurcharseInfo(int code, int price, int priceType, System.Action cmd)
	{
		_purchaseCode = code;
		_purchasePrice = price;
		_purchasePriceType = priceType;
		_cmd = cmd;

	}



	public void SetVisible(bool visible)
	{
		transform.gameObject.SetActive(visible);

	}

	void SetIcon()
	{
		_uiItem.SetData(_item);
	}

	void SetName()
	{
		_txtItemName.Text = _item._ItemTableInfo.ItemName;
	}

	void SetOption()
	{
		for (int i = _options.Length, e = 0; e < i; e++)
		{
			_options[e]._imgOption.gameObject.SetActive(false);
			_options[e]._txtOption.gameObject.SetActive(false);
		}

		// The item's own option count wins; when it is zero or less, the table's count is used.
		int allCount = _item.GetOptionCount();
		if (allCount <= 0)
			allCount = _item._ItemTableInfo.OptionCount;


		int optionCode = 0;
		for (int i = 0; i < allCount; i++)
		{
			// Codes fall back the same way, and the table's default codes are numbered from 1,
			// hence i + 1. A code still at zero or below leaves its slot hidden, and later options
			// keep their own slot index.
			optionCode = _item.GetOptionCode(i);
			if (optionCode <= 0)
				optionCode = _item._ItemTableInfo.GetDefaultOptionCode(i + 1);

			if (optionCode <= 0)
				continue;

			_options[i]._imgOption.gameObject.SetActive(true);
			_options[i]._txtOption.gameObject.SetActive(true);

			EquipItemOption option = new EquipItemOption(optionCode);
			float val = _item.GetOptionValue(optionCode);
			// Percent values are scaled by 100 for display, e.g. 0.05 becomes 5.
			if (option.GetBuffValueType == EquipItemOption.BUFF_VALUE_TYPE._PERCENT)
				val *= 100.0f;

			_options[i]._txtOption.Text = GameUtil.InsertName(option.GetName, val.ToString());
		}
	}


	void SetButton()
	{
		// Ownership is judged by whether CostumeManager knows the serial code. An unowned item
		// shows only buy; an owned one shows equip or unequip by the tooltip item's own IsEquiped
		// flag.
		EquipmentItem costumeItem = SingletonBase<CostumeManager>.Instance.GetItem(_item._ItemSerialCode);

		if (costumeItem == null)
		{
			_btn[0].gameObject.SetActive(false);
			_btn[1].gameObject.SetActive(false);
			_btn[2].gameObject.SetActive(true);
		}
		else
		{
			_btn[0].gameObject.SetActive(!_item.IsEquiped);
			_btn[1].gameObject.SetActive(_item.IsEquiped);
			_btn[2].gameObject.SetActive(false);
		}
	}

	void OnClickEquip(ref POINTER_INFO ptr)
	{
		// Only taps act; other pointer events on the button are ignored.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		if (_item == null)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		// The request goes by _ItemIdx, and the tooltip is only hidden, not closed, so the
		// container remains and SetData can show it again.
		ProtocolManager.Instance.itemProtocol.RequestCostumeEquip(_item._ItemIdx);
		SetVisible(false);
	}

	void OnClickUnEquip(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		if (_item == null)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		ProtocolManager.Instance.itemProtocol.RequestCostumeUnEquip(_item._ItemIdx);
		SetVisible(false);
	}

	void OnClickClose(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		SetVisible(false);
	}

	void OnClickBuy(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		// The tooltip hides before the purchase is sent, and _cmd runs only when SendPurcharse
		// returns true.
		SetVisible(false);

		bool isCost = SingletonBase<CostumeManager>.Instance.SendPurcharse(_purchaseCode, _purchasePrice, _purchasePriceType);
		if (!isCost)
			return;

		if (_cmd != null)
			_cmd();
	}
	/// <summary>
	/// Holds one option slot's image and text so they can be shown or hidden together.
	/// </summary>
	public class Option
	{
		public PackedSprite _imgOption;
		public UIText _txtOption;
	}
}
