/*
 * Drives a two-slot equipment transfer window in which the first item picked from the bag fills
 * the material slot and the next compatible one fills the target slot. Picking items goes through
 * SetData, CheckCondition and SetItemInfo, which show the target as a preview clone carrying the
 * material's enchant, level, exp and rank. Each GroupItem shows one slot's stats and up to five
 * options with check toggles. The window caps those checks, prices them from a data table and
 * counts the held transfer material. The transfer button opens a confirmation popup, then a
 * preview window whose callback sends the transfer request and shows the result.
 */
using UnityEngine;
using System.Collections;
using System;

public class UIEquipTransfer : UIContainerBase
{
	/// <summary>
	/// Handles one slot panel: the material at index 0 and the target at index 1. The panel either
	/// shows its empty group or its filled group with exp bar, status text and five option rows,
	/// each with a check toggle.
	/// </summary>
	private class GroupItem
	{
		private UIEquipTransfer _wnd;
		public Transform _groupTargetEmpty = null;
		public Transform _groupTargetSet = null;
		public UIItem _uiItem = null;

		public UIProgressBar _pbExp = null;
		public UIText _txtExp = null;
		private UIText _txtName = null;
		private UIText _txtStatus = null;
		private UIText _txtOptionChangeCount = null;
		private PackedSprite[] _imgCheck = null;

		private Transform[] _group = null;
		private UIText[] _txtOptionValue = null;
		private PackedSprite[] _imgGrade = null;

		private readonly int OPTION_MAX = 5;

		/// <summary>
		/// Looks up children by fixed names, so the prefab must contain every named node. Each of
		/// the five option rows gets its own CmdCheck holding its index. When isTarget is true the
		/// check buttons are hidden, so that panel's options cannot be toggled by the user.
		/// </summary>
		public void Initialize(Transform parent, UIEquipTransfer wnd, Boolean isTarget = false)
		{
			_wnd = wnd;
			_groupTargetEmpty = UIContainerRoot.FindChildComponent<Transform>(parent, "_targetEmpty");
			_groupTargetSet = UIContainerRoot.FindChildComponent<Transform>(parent, "_targetSet");

			Transform pbParent = UIContainerRoot.FindChildComponent<Transform>(_groupTargetSet, "_pbBG").transform;
			_pbExp = UIContainerRoot.FindChildComponent<UIProgressBar>(pbParent, "_pbExp");
			_txtExp = UIContainerRoot.FindChildComponent<UIText>(pbParent, "_txtExp");
			_txtName = UIContainerRoot.FindChildComponent<UIText>(_groupTargetSet, "_txtItemName");
			_txtStatus = UIContainerRoot.FindChildComponent<UIText>(_groupTargetSet, "_txtStatus");
			_txtOptionChangeCount = UIContainerRoot.FindChildComponent<UIText>(_groupTargetSet, "_txtOptionChangeCount");
			if (_txtOptionChangeCount != null)
				_txtOptionChangeCount.gameObject.SetActive(false);

			Transform slot = UIContainerRoot.FindChildComponent<Transform>(parent, "_slotItem");
			_uiItem = UIItem.Create(slot, Vector2.zero, 0.9f);

			_group = new Transform[OPTION_MAX];
			_imgGrade = new PackedSprite[OPTION_MAX];
			_imgCheck = new PackedSprite[OPTION_MAX];
			_txtOptionValue = new UIText[OPTION_MAX];

			Transform optionParent = UIContainerRoot.FindChildComponent<Transform>(_groupTargetSet, "_groupOptions");
			UIButton btn = null;
			for(int i = 0; i < _group.Length; ++i)
			{
				_group[i] = UIContainerRoot.FindChildComponent<Transform>(optionParent, "_optionGroup_" + i);
				_imgGrade[i] = UIContainerRoot.FindChildComponent<PackedSprite>(_group[i], "_imgOptionGradeBG");
				_txtOptionValue[i] = UIContainerRoot.FindChildComponent<UIText>(_imgGrade[i].transform, "_txtValue");

				CmdCheck cmd = new CmdCheck(this, i);
				btn = UIContainerRoot.SetInputDelegate<UIButton>(_group[i], "_btnCheck", cmd.execute);
				_imgCheck[i] = UIContainerRoot.FindChildComponent<PackedSprite>(btn.transform, "_imgCheck");

				if (isTarget)
					btn.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Clears the slot and all checks before anything else, so reusing a panel never carries
		/// checks over to a new item. A null item shows the empty group and stops. SetStatus runs
		/// after the name is set here and overwrites it with the enchant suffix.
		/// </summary>
		public void SetData(EquipmentItem item, eTARGET_TYPE t)
		{
			int i = (int)t;

			bool show = (item != null);

			_uiItem.Clear();
			_uiItem.SetSlot(true);
			ResetCheck();

			_groupTargetEmpty.gameObject.SetActive(show == false);
			_groupTargetSet.gameObject.SetActive(show == true);

			if (show == false)
				return;

			_uiItem.SetData(item);
			_uiItem.SetToolTip(true, eUI_TYPE.EQUIP_TRANSFER, _wnd.transform);

			_txtName.SetColor(item._ItemTableInfo.GradeColor(true));
			_txtName.Text = item._ItemTableInfo.ItemName;

			SetExp(item);
			SetStatus(item);
			SetOption(item);
		}

		/// <summary>
		/// Counts a check as set only while its image is active in the hierarchy. While the filled
		/// group is hidden, every check therefore counts as zero.
		/// </summary>
		public int GetCheckCount()
		{
			int count = 0;
			for(int i = 0 ; i < OPTION_MAX ; ++i)
			{
				if (!_imgCheck[i].gameObject.activeInHierarchy)
					continue;

				count++;
			}
			return count;
		}

		/// <summary>
		/// Out-of-range indexes return false instead of throwing.
		/// </summary>
		public Boolean IsCheck(int idx)
		{
			if (idx < 0 || idx >= _imgCheck.Length)
				return false;

			return _imgCheck[idx].gameObject.activeInHierarchy;
		}

		public void ResetCheck()
		{
			for(int i=0; i < _imgCheck.Length; ++i)
			{
				_imgCheck[i].gameObject.SetActive(false);
			}
		}
		
		/// <summary>
		/// Toggles a check. An unchecked option is set only if the window agrees there is room
		/// under the cap. A checked option gets checkOk false and is unchecked. The cost text is
		/// then refreshed either way.
		/// </summary>
		public void OnClickCheck(int idx)
		{
			if(_wnd == null)
				return;

			Boolean checkOk = false;
			if (_imgCheck[idx].gameObject.activeInHierarchy == false)
				checkOk = _wnd.OnClickCheck();

			_imgCheck[idx].gameObject.SetActive(checkOk);
			_wnd.SetOptChoiceNeedCash();
		}

		/// <summary>
		/// At or above MaxLevel the bar is full and a localized text replaces the numbers.
		/// Otherwise the bar is current over needed, for example 30 / 120 gives 0.25.
		/// </summary>
		private void SetExp(EquipmentItem item)
		{
			if (item == null) return;

			if (item._Level >= item._ItemTableInfo.MaxLevel)
			{
				_txtExp.Text = LocalizationUtil.GetMent(920201002);
				_pbExp.Value = 1f;
			}
			else
			{
				int currentExp = item.CurrentNeedExp;
				int needExp = item.NextNeedExp;

				_txtExp.Text = currentExp + " / " + needExp;
				float process = (float)currentExp / (float)needExp;
				_pbExp.Value = process;
			}
		}

		/// <summary>
		/// Weapons, judged by StatusCode, show an offense min~max range and everything else shows
		/// defense. The [#RRGGBB] tags are inline colour markup.
		/// </summary>
		private void SetStatus(EquipmentItem item)
		{
			if (item == null) return;

			_txtName.SetColor(item._ItemTableInfo.GradeColor(true));
			_txtName.Text = item._ItemTableInfo.ItemName + "+" + item._EnchantLevel;

			Boolean isWeapon = item._ItemTableInfo.StatusCode == ObjectStatusType.Weapon_AtkBasic;
			int msgCode = (isWeapon == true) ? 920204101 : 920204103;
			if (isWeapon == true)
				_txtStatus.Text = "[#FFE535]" + LocalizationUtil.GetMent(msgCode) + " [#FFFFFF]" + item._OffenseMin + " ~ " + item._OffenseMax;
			else
				_txtStatus.Text = "[#FFE535]" + LocalizationUtil.GetMent(msgCode) + " [#FFFFFF]" + item._Defense;

			_txtOptionChangeCount.Text = "[#FFF66D]" + LocalizationUtil.GetMent(920292018) + " [#FFFFFF]" + item._optionChangeCount + " " + LocalizationUtil.GetMent(920292021);
		}

		/// <summary>
		/// Option slot i maps to row i. Rows whose code is zero or negative stay hidden, so gaps
		/// between filled options remain visible gaps.
		/// </summary>
		private void SetOption(EquipmentItem item)
		{
			for(int i = 0; i < _group.Length; ++i)
				_group[i].gameObject.SetActive(false);

			ResetCheck();

			if (item == null)
				return;

			int optionCode = 0;
			for(int i = 0; i < _group.Length; ++i)
			{
				optionCode = item.GetOptionCode(i);
				if (optionCode <= 0)
					continue;

				_group[i].gameObject.SetActive(true);

				// Options whose buff value type is 2 are scaled by 100 before display, for example
				// 0.05 is shown as 5.
				float optionValue = item.GetOptionValue(optionCode);
				if (EquipItemOption.GetOptionData(optionCode).GetBuffValueType == 2)
					optionValue = optionValue * 100;

				_txtOptionValue[i].SetFontColor(255f, 255f, 255f, 255f);
				_txtOptionValue[i].Text = GameUtil.InsertName(EquipItemOption.GetOptionData(optionCode).GetName, new string[1] { optionValue.ToString() });
				int grade = 0;
				// Table grades 1 to 10 fold into animation frames 1 to 5 in pairs, for example
				// grade 7 plays frame 4. Any other grade leaves frame 0.
				switch(EquipItemOption.GetOptionData(optionCode).Grade)
				{
					case 1:
					case 2:
						grade = 1;
						break;
					case 3:
					case 4:
						grade = 2;
						break;
					case 5:
					case 6:
						grade = 3;
						break;
					case 7:
					case 8:
						grade = 4;
						break;
					case 9:
					case 10:
						grade = 5;
						break;
				}

				_imgGrade[i].PlayAnim(grade);
			}
		}

		/// <summary>
		/// Adapts a button input delegate to GroupItem.OnClickCheck for one fixed option index.
		/// </summary>
		public class CmdCheck
		{
			private UIEquipTransfer.GroupItem _wnd;
			private int _idx;

			public CmdCheck(UIEquipTransfer.GroupItem wnd, int idx)
			{
				_wnd = wnd;
				_idx = idx;
			}

			public void execute(ref POINTER_INFO ptr)
			{
				// Only PRESS events act, so a single tap toggles once.
				if (ptr.evt != POINTER_INFO.INPUT_EVENT.PRESS)
					return;

				if(_wnd != null)
					_wnd.OnClickCheck(_idx);
			}
		}
	}

	private enum eTARGET_TAB_TYPE
	{
		CURRENT = 0,
		TRANSFER,

		MAX
	}

	/// <summary>
	/// Values double as indexes into _groupItem and match the parent-name order used in SetChild.
	/// </summary>
	private enum eTARGET_TYPE
	{
		MATERIAL = 0,
		TARGET,

		MAX
	}

	private GroupItem[] _groupItem = null;
	private UICommonBase _commonTitle = null;
	private UIButton _btnTransfer = null;
	private UIText _txtTransferItemCount = null;					//윤회의 증표
	private UIText _txtOptionChoiceCount = null;					//옵션 선택 갯수
	private UIBag _uiBag = null;
	private UIText _txtOptChoiceNeedCash = null;					//옵션 선택 갯수당 필요 보석
	/// <summary>
	/// Caps the total number of checked options. It is set from the target's option count in
	/// SetOptChoiceNeedCash and is 0 while no target is slotted.
	/// </summary>
	private int _maxOptionCount = 0;
	/// <summary>
	/// Cached by SetTransferItemInfo so CheckTransfer can compare held and needed material without
	/// another lookup.
	/// </summary>
	private int _transferMatItemCurCount = 0;
	private int _transferMatItemNeedCount = 0;

	private readonly int ITEM_TRANSFER = 100230002;		// 옵션 변경 재료 코드
	public UIEquipTransfer() : base()
	{}

	public static string GetDefaultName()
	{
		return "UIEquipTransfer";
	}

	public static UIEquipTransfer Create()
	{
		UIEquipTransfer ui = null;
		ui = Create<UIEquipTransfer>(GetDefaultName(), 568318, false, null) as UIEquipTransfer;
		ui.Initialize();

		return ui;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		Close();
	}

	protected override void _Awake()
	{
		BackStepUI();
	}

	public override void Refresh()
	{
		if (!gameObject.activeInHierarchy)
			return;
	}

	/// <summary>
	/// Closes the title bar, clears both slots and bag checks, and destroys this container. If the
	/// character state window is in the back-step stack, it is refreshed.
	/// </summary>
	protected override void CloseProccess()
	{
		base.CloseProccess();

		if (_commonTitle != null)
			_commonTitle.Close();

		Reset();

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);

		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistBackStepUI(UICharacterState.GetDefaultName()))
			SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICharacterState.GetDefaultName());
	}

	/// <summary>
	/// The title bar is created only once. Reset after Open leaves both slots empty and the
	/// counters at zero.
	/// </summary>
	public void Initialize()
	{
		if(_commonTitle == null)
			_commonTitle = UICommonBase.Create(UIConstants.TitleUI.UIEquipTransfer, UIConstants.Property.Gold, UIConstants.Property.Gem);
		
		_uiBag = UIBag.Create(this.transform, UIBag.BagState.UIEquipTransfer, InventoryCategory.Equip);
		_uiBag.ChangeTab(InventoryCategory.Equip, false);

		Open();
		Reset();
	}

	/// <summary>
	/// Builds both slot panels from fixed child names. Index 1 is created as the target, which
	/// hides its check buttons.
	/// </summary>
	protected override void SetChild()
	{
		base.SetChild();

		Transform pLeftParent = null;
		Transform pTrans = null;
		Transform pBgTrans = UIContainerRoot.FindChildComponent<Transform>(transform, "_imgBG").transform;

		_txtOptionChoiceCount = UIContainerRoot.FindChildComponent<UIText>(pBgTrans, "_txtOptionChoiceCount");

		pLeftParent = UIContainerRoot.FindChildComponent<BTButton>(pBgTrans, "_imgNeedCashBG").transform;
		_txtOptChoiceNeedCash = UIContainerRoot.FindChildComponent<UIText>(pLeftParent, "_txtNeedCash");

		_groupItem = new GroupItem[2];
		string[] groupItemParentName = new string[]{"_groupTargetMaterial", "_groupTarget"};
		for(int i = 0; i < _groupItem.Length; ++i)
		{
			pLeftParent = UIContainerRoot.FindChildComponent<Transform>(pBgTrans, groupItemParentName[i]);
			_groupItem[i] = new GroupItem();
			_groupItem[i].Initialize(pLeftParent, this, i == 1);

		}

		pTrans = UIContainerRoot.FindChildComponent<Transform>(pBgTrans, "_groupMaterial");
		pLeftParent = UIContainerRoot.FindChildComponent<BTButton>(pTrans, "_imgSubBG").transform;
		_txtTransferItemCount = UIContainerRoot.FindChildComponent<UIText>(pLeftParent, "_txtMatCount");
		
		_btnTransfer = UIContainerRoot.SetInputDelegate<UIButton>(pBgTrans, "_btnTransfer", OnClickTransfer);
	}

	/// <summary>
	/// Ignores items that fail CheckCondition. The first accepted item becomes the material and
	/// later ones become the target. Placing the material filters the bag to the same equip part
	/// with the Higher_Grade grade check. The picked item is then marked in the bag with an image
	/// type that depends on its slot.
	/// </summary>
	public void SetData(EquipmentItem target)
	{
		if (!CheckCondition(target))
		{
			return;
		}

		eTARGET_TYPE t = (IsSetMaterial()) ? eTARGET_TYPE.TARGET : eTARGET_TYPE.MATERIAL;
		SetItemInfo(t, target);
		SetTransferItemInfo(_groupItem[0]._uiItem._item);
		SetOptChoiceNeedCash();

		// 필터
		if (t == eTARGET_TYPE.MATERIAL)
		{
			UIBag.FilterOption option = new UIBag.FilterOption();
			option.SetPartsFilterOption((int)target._ItemTableInfo.EquipParts);
			option.SetGradeFilterOption(target._ItemTableInfo.GradeCode, UIBag.FilterOption.CheckGradeType.Higher_Grade);
			
			_uiBag.SortItem(UIBag.eSORT_TYPE.NONE, target, option);
		}

		UIItem.SELECT_IMG_TYPE imgType = (t == eTARGET_TYPE.MATERIAL) ? UIItem.SELECT_IMG_TYPE.MATERIAL : UIItem.SELECT_IMG_TYPE.EQUIP_TRANSFER;
		_uiBag.ShowCheckImg(target, imgType);
	}

	/// <summary>
	/// Rejects non-equipment, an item whose serial is already in either slot, and an item whose
	/// equip part differs from any slotted item.
	/// </summary>
	private Boolean CheckCondition(EquipmentItem target)
	{
		if (target._ItemTableInfo.IsEquipmentItem == false)
			return false;

		for(int i = 0; i < _groupItem.Length; ++i)
		{
			ItemBase item = _groupItem[i]._uiItem._item;
			if(item == null)
				continue;

			if (item._ItemTableInfo.IsEquipmentItem == false)
				return false;

			if(item._ItemSerialCode.CompareTo(target._ItemSerialCode) == 0)
				return false;

			if (item._ItemTableInfo.EquipParts != target._ItemTableInfo.EquipParts)
				return false;
		}

		return true;
	}

	public Boolean IsSetMaterial()
	{
        return _groupItem[(int)eTARGET_TYPE.MATERIAL]._uiItem._item != null;
	}

	/// <summary>
	/// Enables the transfer button only when both slots hold an item.
	/// </summary>
	private void ChangeTransferBtnState()
	{
		int count = 0;
		for(int i = 0; i < _groupItem.Length; ++i)
		{
			if(_groupItem[i]._uiItem._item == null) //두 아이템 중 하나라도 없을 경우
			{
				_btnTransfer.controlIsEnabled = false;
				return;
			}

			count += _groupItem[i].GetCheckCount();
		}

		_btnTransfer.controlIsEnabled = true;
	}

	/// <summary>
	/// Returns the window to its empty state: clears bag checks and sort, zeroes counters and both
	/// panels, and shows zero cost.
	/// </summary>
	public void Reset()
	{
		if(_uiBag != null)
		{
			_uiBag.ClearCheckItemList();
			_uiBag._itemSort = UIBag.eSORT_TYPE.GRADE_PARTS_CLASS_LVELUP;
			_uiBag.Refresh();
		}
		
		_transferMatItemCurCount = 0;
		_transferMatItemNeedCount = 0;

		_maxOptionCount = 0;

		SetTransferItemInfo(null);
		for(int i = 0; i < _groupItem.Length; ++i)
		{
			_groupItem[i].SetData(null, (eTARGET_TYPE)i);
		}

		SetOptChoiceNeedCash();
	}

	/// <summary>
	/// A null target clears slot t. If the material slot is cleared while a target is shown, the
	/// target is re-read from ItemManager by serial so the preview changes are dropped.
	/// </summary>
	private void SetItemInfo(eTARGET_TYPE t, EquipmentItem target)
	{
		if(target == null)
		{ // clear를 한다능
			if (t == eTARGET_TYPE.MATERIAL && _groupItem[(int)eTARGET_TYPE.TARGET]._uiItem._item != null)
			{
				EquipmentItem orgItem = SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _groupItem[(int)eTARGET_TYPE.TARGET]._uiItem._item._ItemSerialCode) as EquipmentItem;
				_groupItem[(int)eTARGET_TYPE.TARGET].SetData(orgItem, eTARGET_TYPE.TARGET);
			}

			_groupItem[(int)t].SetData(target, t);
			return;
		}

		// Builds the target preview on a clone. The enchant level is raised to the material's if
		// higher. Level and exp are taken if the material's level is higher, or equal with more
		// exp. The rank is evolved to the material's rank code if that is higher.
		if (t == eTARGET_TYPE.TARGET && _groupItem[(int)eTARGET_TYPE.MATERIAL]._uiItem._item != null)
		{
            EquipmentItem mat = _groupItem[(int)eTARGET_TYPE.MATERIAL]._uiItem._item as EquipmentItem;
			EquipmentItem clone = target.Clone() as EquipmentItem;

            if (mat._EnchantLevel > clone._EnchantLevel)
                clone.SetReinforceLv(mat._EnchantLevel);

            if (mat._Level > clone._Level || mat._Level == clone._Level && mat._Exp > clone._Exp)
                clone.SetComposeInfo(mat._Level, mat._Exp);

            if (mat._ItemTableInfo.GetRankCode > clone._ItemTableInfo.GetRankCode)
                SetItemEvolutionCode(clone, mat._ItemTableInfo.GetRankCode);

            target = clone;
		}
		else if (t == eTARGET_TYPE.MATERIAL && _groupItem[(int)eTARGET_TYPE.TARGET]._uiItem._item != null)
		{
			EquipmentItem target_clone = _groupItem[(int)eTARGET_TYPE.TARGET]._uiItem._item.Clone() as EquipmentItem;

			target_clone.SetReinforceLv(target._EnchantLevel);
			target_clone.SetComposeInfo(target._Level, target._Exp);
			_groupItem[(int)eTARGET_TYPE.TARGET].SetData(target_clone, eTARGET_TYPE.TARGET);
		}

		_groupItem[(int)t].SetData(target, t);
	}

	public void RefreshTransferItemInfo()
	{
		SetTransferItemInfo(_groupItem[(int)eTARGET_TYPE.MATERIAL]._uiItem._item);
	}

	/// <summary>
	/// Resets checks on both panels. The material slot is cleared if its serial matches item. The
	/// target slot is cleared when it matches and also when it does not, so any slotted target is
	/// always cleared. Once both slots are empty the bag is sorted again with the default order.
	/// </summary>
	public void ClearSlot(ItemBase item)
	{
		Boolean remove = false;
		for(int i = 0; i < _groupItem.Length; ++i)
		{
			remove = false;

			if (_groupItem[i] == null)
				continue;

			_groupItem[i].ResetCheck();
			if (_groupItem[i]._uiItem == null || _groupItem[i]._uiItem._item == null)
				continue;
			
			if (_groupItem[i]._uiItem._item._ItemSerialCode.CompareTo(item._ItemSerialCode) == 0)
				remove = true;

			if (i == 1 && _groupItem[i]._uiItem._item._ItemSerialCode.CompareTo(item._ItemSerialCode) != 0)
				remove = true;

			if (remove == false)
				continue;

			_uiBag.ClearCheckItem(_groupItem[i]._uiItem._item);
			SetItemInfo((eTARGET_TYPE)i, null);
		}

		SetOptChoiceNeedCash();
		SetTransferItemInfo(_groupItem[(int)eTARGET_TYPE.MATERIAL]._uiItem._item);
		if(_groupItem[(int)eTARGET_TYPE.MATERIAL]._uiItem._item == null && _groupItem[(int)eTARGET_TYPE.TARGET]._uiItem._item == null)
			_uiBag.SortItem(UIBag.eSORT_TYPE.GRADE_PARTS_CLASS_LVELUP);
	}

	/// <summary>
	/// Compares the held amount of ITEM_TRANSFER with the material's TransferItemCount. With no
	/// material the need is 0. A shortfall is drawn in red, for example 2/5, and both values are
	/// cached for CheckTransfer.
	/// </summary>
	private void SetTransferItemInfo(ItemBase target)
	{
		int seq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;
		ItemBase Item = SingletonBase<ItemManager>.Instance.FindItem(seq, ITEM_TRANSFER);
		int itemCount    = 0;
		int itemNeedCount = 0;

		if (Item != null)
		{
            itemCount = Item._Amount;
		}

		if (target != null)
		{
			itemNeedCount = target._ItemTableInfo.TransferItemCount;
		}

		if (itemCount < itemNeedCount)
		{
			_txtTransferItemCount.Text = string.Format("[#FF3131]{0}[#FFFFFF]/{1}", itemCount, itemNeedCount);
		}
		else
		{
			_txtTransferItemCount.Text = string.Format("{0}/{1}", itemCount, itemNeedCount);
		}

		_transferMatItemCurCount = itemCount;
		_transferMatItemNeedCount = itemNeedCount;
	}

	private void OnClickTransfer(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.PRESS)
			return;

		CheckTransfer();
	}

	// 바로 이전창 한번 더 물어볼지 체크하는 곳입니다
	private void CheckTransfer()
	{
		if (_transferMatItemCurCount < _transferMatItemNeedCount)
		{
			int moreCount = _transferMatItemNeedCount - _transferMatItemCurCount;

			int matPrice = ItemTableInfo.GetItemInfo(ITEM_TRANSFER).PriceGem;

			int needGem = matPrice * moreCount;
			if (SingletonBase<GameInfo>.Instance._userInfo._Gem._Value < needGem)
			{
				UISystemPopUp.ShowNotEnoughGem(UICashShop.PopupGemShop);
				return;
			}

			string[] args = new string[2] { moreCount.ToString(), needGem.ToString() };
			SystemPopupInfo popInfo = new SystemPopupInfo(920847002, OpenPrevPopup, null,
				UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, args);

			UISystemPopUp.Show(popInfo);
		}
		else
		{
			SystemPopupInfo popInfo = new SystemPopupInfo(920847001, OpenPrevPopup, null,
				UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null);

			UISystemPopUp.Show(popInfo);
		}
	}

	/// <summary>
	/// Opens the preview window with TransferSeq as its confirm callback. The five flags mark the
	/// checked material options, 1 for checked and 0 otherwise.
	/// </summary>
	private void OpenPrevPopup()
	{
		UIEquipTransferResult ui = UIEquipTransferResult.Create(UIEquipTransferResult.OpenType.PREV, TransferSeq);

		ArrayList g0List = new ArrayList();
		for (int i = 0; i < 5; ++i)
			g0List.Add((_groupItem[(int)eTARGET_TYPE.MATERIAL].IsCheck(i) == true) ? 1 : 0);

		ui.SetData(g0List, _groupItem[(int)eTARGET_TYPE.TARGET]._uiItem._item as EquipmentItem);
		ui.SetOption(g0List, _groupItem[(int)eTARGET_TYPE.MATERIAL]._uiItem._item as EquipmentItem);
	}

	/// <summary>
	/// Sends the material and target _ItemIdx along with the five option flags, and stops if either
	/// slot is empty.
	/// </summary>
	private void TransferSeq()
	{
		int[] trIds = new int[2]; // 0 - 교환재료(강화석 받아오던 데이터), 1 - 교환대상의 Id
		for (int i = 0; i < _groupItem.Length; ++i)
		{
			if (_groupItem[i]._uiItem._item == null)
				return;

			trIds[i] = _groupItem[i]._uiItem._item._ItemIdx;
		}

		ArrayList options = new ArrayList();
		for (int i = 0; i < 5; ++i)
			options.Add((_groupItem[(int)eTARGET_TYPE.MATERIAL].IsCheck(i) == true) ? 1 : 0);

		ProtocolManager.Instance.itemProtocol.RequestItemTransfer(trIds[0], trIds[1], options, (bool res)=> 
			{
				if (res == false)
					return;

				int seq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;
				// The target is re-read by serial before Reset clears the slot. The result window
				// then shows the item as updated after the request, with all five option flags
				// set.
				EquipmentItem item = SingletonBase<ItemManager>.Instance.GetItem(seq, _groupItem[(int)eTARGET_TYPE.TARGET]._uiItem._item._ItemSerialCode) as EquipmentItem;
				
				options.Clear();
				for (int i = 0; i < 5; ++i)
					options.Add(1);

				UIEquipTransferResult ui = UIEquipTransferResult.Create(UIEquipTransferResult.OpenType.RESULT, null);
				ui.SetData(options, item);

				Reset();

				SingletonGameObjectBase<CharacterManager>.Instance._Hero.RefreshGs();
				if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistBackStepUI(UICharacterState.GetDefaultName()))
					SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICharacterState.GetDefaultName());
			}
		);
	}

	/// <summary>
	/// Allows another check only while checks on both panels together stay below _maxOptionCount.
	/// With no target the cap is 0, so no check can be set.
	/// </summary>
	public Boolean OnClickCheck()
	{
		int count = 0;
		for(int i = 0; i < 2 ; ++i)
			count += _groupItem[i].GetCheckCount();

		return count < _maxOptionCount;
	}
	
	/// <summary>
	/// Recomputes the cap and button state first. With no material, or no cost row in the data
	/// table, both texts show zero. Otherwise cost is the row's value times the material's checks,
	/// for example 50 × 2 = 100. The choice counter adds the target's checks and shows them over
	/// the cap.
	/// </summary>
	public void SetOptChoiceNeedCash()
	{
        int materialIdx = (int)eTARGET_TYPE.MATERIAL;

		EquipmentItem compareItem = _groupItem[(int)eTARGET_TYPE.TARGET]._uiItem._item as EquipmentItem;
		if (compareItem != null)
		{
			_maxOptionCount = compareItem.GetOptionCount();
		}
		else
		{
			_maxOptionCount = 0;
		}

		ChangeTransferBtnState();
			
		if(_groupItem[materialIdx] == null || _groupItem[materialIdx]._uiItem == null || _groupItem[materialIdx]._uiItem._item == null)
		{
			_txtOptChoiceNeedCash.Text = "0";
			_txtOptionChoiceCount.Text = string.Format("{0} 0/0", LocalizationUtil.GetMent(920292017));
			return;
		}
		
		if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(800505401) == false) //개당 비용을 못찾을 경우
		{
			_txtOptChoiceNeedCash.Text = "0";
			_txtOptionChoiceCount.Text = string.Format("{0} 0/0", LocalizationUtil.GetMent(920292017));
			return;
		}

		int count = _groupItem[materialIdx].GetCheckCount();
		float cashPerOption = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505401, "value");
		cashPerOption = cashPerOption * count;
		_txtOptChoiceNeedCash.Text = cashPerOption.ToString();

		count += _groupItem[(int)eTARGET_TYPE.TARGET].GetCheckCount();
		_txtOptionChoiceCount.Text = string.Format("{0} {1}/{2}", LocalizationUtil.GetMent(920292017), count, _maxOptionCount);
	}

	/// <summary>
	/// Walks the evolve_item_code chain from OriginItemCode for as many steps as rankCode lies
	/// above startRankCode, capped at 9. For example, 130000004 allows up to 3 steps. The walk
	/// stops early on a missing entry or a 0 code. The clone's item code is then forced to the code
	/// reached.
	/// </summary>
	private void SetItemEvolutionCode(EquipmentItem target, int rankCode) //가호 인벤토리 이전을 위해
	{
		int startRankCode = 130000001;
		int diffRankCode = rankCode - startRankCode;
		if (diffRankCode > 9)
			diffRankCode = 9;

		int itemCode = target._ItemTableInfo.OriginItemCode;

		for (int i = 0; i < diffRankCode; ++i)
		{
			if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(itemCode, "evolve_item_code") == true)
			{
				int nextRankCode = System.Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(itemCode, "evolve_item_code"));
				if (nextRankCode == 0)
					break;

				itemCode = nextRankCode;
			}
			else
				break;
		}

		target._ItemCode = itemCode;
		target._ItemTableInfo.ForceSetCode(target._ItemCode);
	}
}
