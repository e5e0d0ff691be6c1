/*
 * Builds, fills and drives a pop-up item tooltip. SetChild runs once and finds every widget by
 * child name under three area containers (head, body, tail). Setup stores the layout and collider
 * types, resizes the panel with SetLayout, and then UpdateTooltip clears all widgets, records the
 * item and the UI that opened it, fills the name, icon, stats or description, and finally enables
 * only the action buttons that fit that UI and its bag state. The tap handlers read the same
 * shared state (_curItem, _eParentUItype, _parentUI, _isEquip, _equipCode, _equipInfoCode,
 * _powder) to call ItemManager operations such as equip, storage moves, upgrade registration and
 * alchemy. In SIMPLE layout the tooltip shows the item found under the table's "get_equip_code"
 * column instead of the held item itself.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Constants;
using OBTARIX;
using System.Text;

public class UIItemTooltip : UIContainerBase
{
	#region define
	/// <summary>
	/// Background width, shared by both layouts; SetLayout pairs it with one of the two heights
	/// below.
	/// </summary>
	protected const float	_fImgBgWidth = 378f;
	protected const float	_fSimpleImgBgHeight = 511f;
	protected const float	_fNormalImgBgHeight = 628f;
	/// <summary>
	/// Vertical offset given to every area container in SIMPLE layout, so the head, body and tail
	/// sit 51 units lower on the shorter background.
	/// </summary>
	protected const float	_fSimpleLayoutUIGap = -51f;
	/// <summary>
	/// Member names are also child names: SetChild looks up "_TooltipHEAD", "_TooltipBODY" and
	/// "_TooltipTAIL" from them, so renaming a member breaks the lookup. MAX sizes _AreaContainer.
	/// </summary>
	protected enum eAREATYPE
	{
		HEAD = 0,
		BODY,
		TAIL,
		MAX,
	}
	/// <summary>
	/// SIMPLE selects the shorter background, shows the close button, hides the sell price and
	/// extra lines, and shows the item from the "get_equip_code" lookup.
	/// </summary>
	public enum eLAYOUT_TYPE
	{
		NORMAL = 0,
		SIMPLE,
	}
	/// <summary>
	/// FULL_SCREEN grows the background button's collider to 3000 by 3000, so a tap almost anywhere
	/// reaches OnClickClose.
	/// </summary>
	public enum eCOLLIDER_TYPE
	{
		NORMAL = 0,
		FULL_SCREEN,
	}
	/// <summary>
	/// The order must match the three parallel arrays in SetChild (button names, text names,
	/// handlers), because one index picks one entry from each.
	/// </summary>
	protected enum eFORM_BTN_TYPE
	{
		EQUIP = 0,
		UPGRADE,
		STORAGE,
		REGIST,
		MOVE_DUNGEON,
		MAX,
	}
	#endregion

	#region variables
	protected UIItem					_ItemSlot;
	protected UIButton					_btnBg;
	protected PackedSprite				_imgBg;
	protected Transform[]				_AreaContainer;
	protected SpriteText				_txtName;
	protected SpriteText				_txtType;
	protected UIButton					_btnClose;
	protected SpriteText				_txtDescription;
	protected SpriteText				_txtStatus;
	protected PackedSprite				_imgStatusState;
	protected SpriteText				_txtComposeLv;
	protected SpriteText				_txtMaxStatus;
	protected PackedSprite				_imgMaxStatusState;
	protected SpriteText				_txtMaxEvolveStatus;
	protected PackedSprite				_imgMaxEvolveStatusState;
	protected SpriteText				_txtJob;
	protected SpriteText				_txtNeedLv;
	protected SpriteText				_txtSellPrice;
	protected SpriteText				_txtSellPriceValue;
	protected PackedSprite				_imgGold;

	/// <summary>
	/// Index of the next free option row. SetEquipTooltip resets it to 0, SetDefault and
	/// SetLockText write the row at this index and then increment it, and rows at or past it are
	/// hidden.
	/// </summary>
	protected int						_setOptionCount;
	/// <summary>
	/// One row of the option list. _imgLock and _txtOption are found as children of _imgOption.
	/// </summary>
	public class OptionLine
	{
		public PackedSprite				_imgOption;
		public PackedSprite				_imgLock;
		public SpriteText				_txtOption;
	}
	protected OptionLine[]				_option;
	/// <summary>
	/// Sizes _option and sets how many "_imgOptionN" children SetChild looks up, numbered from 1.
	/// </summary>
	protected int						_optionCount = 3;
	protected PackedSprite[]			_imgLine;
	protected int						_lineCount = 3;
	protected UIButton					_btnPowder;
	protected PackedSprite				_imgPowder;
	protected SpriteText				_txtPowder;
	protected UIButton[]				_btnForm;
	protected SpriteText[]				_txtBtnForm;
	
	protected PackedSprite				_imgEquiped;
	protected SpriteText				_txtEquiped;
	protected PackedSprite				_imgEquipSetBg;
	protected SpriteText				_txtEquipSet;
	
	/// <summary>
	/// Taken from the item table in SetTooltipInfo. It chooses the equip or non-equip fill path and
	/// the button set, and it gates the storage and equip actions in the click handlers.
	/// </summary>
	protected bool						_isEquip;
	/// <summary>
	/// Set only by CheckPlayerEquip, which runs only in NORMAL layout. SetFormUIBag reads it to
	/// hide the equip button for an item the hero already wears.
	/// </summary>
	protected bool						_isPlayerEquiped;
	/// <summary>
	/// When true, SetFromUIState returns at once, so no action buttons are shown.
	/// </summary>
	protected bool						_isSupportTooltip;

	protected Transform					_parentUI;
	public ItemBase						_curItem;
	protected eLAYOUT_TYPE				_eLayoutType;
	protected eCOLLIDER_TYPE			_eColliderType;
	private eUI_TYPE					_eParentUItype;
	/// <summary>
	/// Overwritten only for an OTHER_PLAYER parent and only with a positive sequence; ClearInfo
	/// resets it to 0.
	/// </summary>
	public int							_charSeq;
	/// <summary>
	/// In SIMPLE layout this and _equipInfoCode are read from the data table for the held item.
	/// OnClickPowder uses both to build its alchemy request, and ClearTooltip zeroes them for each
	/// new item.
	/// </summary>
	public int							_equipCode;
	public int							_equipInfoCode;
	/// <summary>
	/// Powder price read in SetPowder for the alchemy parent. It is compared to the hero's powder
	/// and sent with the request.
	/// </summary>
	public int							_powder;
	/// <summary>
	/// Multiplies 0-255 color components into Unity's 0-1 range. For example, 238 * (1/255) is
	/// about 0.933.
	/// </summary>
	protected float						_colorReverse = 1/255F;
	#endregion


	public static string GetDefaultName()
	{		
		return "UIItemToolTip";
	}

	/// <summary>
	/// Builds the container through the base factory, passing the given name and fixed arguments.
	/// </summary>
	public static UIItemTooltip Create(string uiName)
	{		
		return UIContainerBase.Create<UIItemTooltip>(uiName, 351254, false);
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	/// <summary>
	/// The back input closes through TooltipManager rather than hiding this object directly.
	/// </summary>
	public override void OnInputBack()
	{
		CloseTooltip();
	}

	/// <summary>
	/// Resolves every widget once. If _imgBg is missing it returns early, and every area field
	/// stays null. Each lookup inside an area runs only when that area container was found.
	/// </summary>
	protected override void SetChild()
	{
		_btnBg = AddInputDelegate<UIButton>(transform, "_btnBg", OnClickClose);
		_imgBg = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgBg");
		if (_imgBg == null)
			return;

		_AreaContainer = new Transform[(int)eAREATYPE.MAX];
		if (_AreaContainer == null)
			return;

		int index = 0;
		// One builder is reused, and setting Length to 0 empties it before each name.
		var sb = new StringBuilder();
		for (index = 0; index < (int)eAREATYPE.MAX; index++)
		{
			eAREATYPE eType = (eAREATYPE)index;
			sb.Length = 0;
			// Index 0 gives "_TooltipHEAD", because the enum name is appended as it stands.
			sb.AppendFormat("_Tooltip{0}", eType.ToString());
			_AreaContainer[index] = FindChildComponent<Transform>(_imgBg.transform, sb.ToString());
		}

		if (_AreaContainer[0] != null)
		{
			// The item slot is created under the head area at a fixed local position (-124, 252)
			// and scale 1.
			_ItemSlot = UIItem.Create(_AreaContainer[0], new Vector2(-124, 252), 1f);
			_txtName = FindChildComponent<SpriteText>(_AreaContainer[0], "_txtName");
			_txtType = FindChildComponent<SpriteText>(_AreaContainer[0], "_txtType");
			_btnClose = AddInputDelegate<UIButton>(_AreaContainer[0], "_btnClose", OnClickClose);
		}

		if (_AreaContainer[1] != null)
		{
			StringBuilder sb2 = new StringBuilder();

			_imgLine = new PackedSprite[_lineCount];
			for (index = 0; index < _lineCount; index++)
			{
				// The builder produces "_imgLine1" to "_imgLine3": the names count from 1 while
				// the array counts from 0.
				sb2.Append("_imgLine");
				sb2.Append(index + 1);
				_imgLine[index] = FindChildComponent<PackedSprite>(_AreaContainer[1], sb2.ToString());
				sb2.Length = 0;
			}


			_option = new OptionLine[_optionCount];
			for (index = 0; index < _optionCount; index++)
			{
				sb2.Append("_imgOption");
				sb2.Append(index + 1);
				_option[index] = new OptionLine();
				_option[index]._imgOption = FindChildComponent<PackedSprite>(_AreaContainer[1], sb2.ToString());
				sb2.Length = 0;
				// The lock icon and text are looked up under the option image's transform. That
				// transform is read without a null check, so each "_imgOptionN" child must exist.
				_option[index]._imgLock = FindChildComponent<PackedSprite>(_option[index]._imgOption.transform, "_imgLock");
				_option[index]._txtOption = FindChildComponent<SpriteText>(_option[index]._imgOption.transform, "_txtOption");
			}

			_txtDescription = FindChildComponent<SpriteText>(_AreaContainer[1], "_txtDescription");
			
			_txtStatus = FindChildComponent<SpriteText>(_AreaContainer[1], "_txtStatus");
			if(_txtStatus != null)
			{
				// Each state icon is a child of its text, so it is looked up only when that text
				// was found.
				_imgStatusState = FindChildComponent<PackedSprite>(_txtStatus.transform, "_imgStatusState");
			}

			_txtComposeLv = FindChildComponent<SpriteText>(_AreaContainer[1], "_txtComposeLv");
			
			_txtMaxStatus = FindChildComponent<SpriteText>(_AreaContainer[1], "_txtMaxStatus");
			if(_txtMaxStatus != null)
			{
				_imgMaxStatusState = FindChildComponent<PackedSprite>(_txtMaxStatus.transform, "_imgMaxStatusState");
			}
			
			_txtMaxEvolveStatus = FindChildComponent<SpriteText>(_AreaContainer[1], "_txtMaxEvolveStatus");
			if(_txtMaxEvolveStatus != null)
			{
				_imgMaxEvolveStatusState = FindChildComponent<PackedSprite>(_txtMaxEvolveStatus.transform, "_imgMaxEvolveStatusState");
			}

			_txtJob = FindChildComponent<SpriteText>(_AreaContainer[1], "_txtJob");
	
			_txtNeedLv = FindChildComponent<SpriteText>(_AreaContainer[1], "_txtNeedLv");
			
			_txtSellPrice = FindChildComponent<SpriteText>(_AreaContainer[1], "_txtSellPrice");
			_txtSellPriceValue = FindChildComponent<SpriteText>(_AreaContainer[1], "_txtSellPriceValue");
			if(_txtSellPriceValue != null)
			{
				// The gold icon sits under the price value text, so SetSellprice can place it from
				// that text's width.
				_imgGold = FindChildComponent<PackedSprite>(_txtSellPriceValue.transform, "_imgGold");
			}
		}

		if (_AreaContainer[2] != null)
		{
			_btnPowder = AddInputDelegate<UIButton>(_AreaContainer[2], "_btnPowder", OnClickPowder);
			if (_btnPowder != null)
			{
				_imgPowder = FindChildComponent<PackedSprite>(_btnPowder.transform, "_imgPowder");
				_txtPowder = FindChildComponent<SpriteText>(_btnPowder.transform, "_txtPowder");
			}

			// Index i of these three arrays forms one button. For example, index 2 pairs
			// "_btnStorage", "_txtStorage" and OnClickStorage.
			string[] uiBtn = new string[(int)eFORM_BTN_TYPE.MAX] {"_btnEquip",  "_btnUpgrade",  "_btnStorage",  "_btnRegist",  "_btnMoveDungeon"};
			string[] uiTxt = new string[(int)eFORM_BTN_TYPE.MAX] {"_txtEquip",  "_txtUpgrade",  "_txtStorage",  "_txtRegist",  "_txtMoveDungeon"};
			EZInputDelegate[] finger = new EZInputDelegate[(int)eFORM_BTN_TYPE.MAX] { OnClickEquip, OnClickUpgrade, OnClickStorage, OnClickRegist, OnClickMoveDungeon };

			_btnForm = new UIButton[(int)eFORM_BTN_TYPE.MAX];
			_txtBtnForm = new SpriteText[(int)eFORM_BTN_TYPE.MAX];
			if (_btnForm != null)
			{
				for (index = 0; index < (int)eFORM_BTN_TYPE.MAX; index++)
				{
					_btnForm[index] = AddInputDelegate<UIButton>(_AreaContainer[2], uiBtn[index], finger[index]);
					// A label is looked up only for a button that was found. A null label entry is
					// skipped later by SetFormBtnEnable and ClearTail.
					if (_txtBtnForm != null && _btnForm[index] != null)
						_txtBtnForm[index] = FindChildComponent<SpriteText>(_btnForm[index].transform, uiTxt[index]);
				}
			}

			_imgEquiped = FindChildComponent<PackedSprite>(_AreaContainer[2], "_imgEquiped");
			if (_imgEquiped != null)
			{
				_txtEquiped = FindChildComponent<SpriteText>(_imgEquiped.transform, "_txtEquiped");
			}
		}
	}

	/// <summary>
	/// Moves the background button, and all widgets under it, to the given local position.
	/// </summary>
	public void SetUpBtnPos(Vector3 btnBgPos)
	{		
		if (_btnBg == null)
			return;

		_btnBg.transform.localPosition = new Vector3(btnBgPos.x, btnBgPos.y, btnBgPos.z);
	}

	/// <summary>
	/// A null item returns without changing anything, so the previous content stays. The layout is
	/// set before the content, because SetLayout reads the two enums stored here.
	/// </summary>
	public void Setup(ItemBase item, eLAYOUT_TYPE LayoutType, eCOLLIDER_TYPE colliderType, eUI_TYPE uiType, Transform parentUI = null, bool bSupportTooltip = false)
	{
		if (item == null)
			return;

		_eLayoutType = LayoutType;
		_eColliderType = colliderType;

		SetLayout();
		UpdateTooltip(item, uiType, parentUI, bSupportTooltip);
	}

	/// <summary>
	/// Used by the back input, by SetTooltipInfo when no item is set, and by the alchemy response
	/// callback.
	/// </summary>
	public void CloseTooltip()
	{
		SingletonGameObjectBase<TooltipManager>.Instance.CloseItemTooltip();
	}

	/// <summary>
	/// Resets only the item, the character sequence and the slot. Unlike ClearTooltip, it does not
	/// hide any widgets.
	/// </summary>
	public void ClearInfo()
	{
		_curItem = null;
		_charSeq  = 0;

		if(_ItemSlot != null)
		{
			_ItemSlot.Clear();
		}
	}

	/// <summary>
	/// Zeroing the codes matters: a NORMAL-layout item must not inherit a positive _equipInfoCode
	/// from an earlier SIMPLE item, or SetTooltipInfo would take the equip path.
	/// </summary>
	protected void ClearTooltip()
	{
		_equipCode = 0;
		_equipInfoCode = 0;
		_powder = 0;

		ClearHead();
		ClearBody();
		ClearTail();
		ClearEtc();
	}

	/// <summary>
	/// Name and type start hidden, and SetName, SetEquipType or SetItemType turn them back on.
	/// </summary>
	protected void ClearHead()
	{
		if (_txtName != null)
			_txtName.gameObject.SetActive(false);

		if (_txtType != null)
			_txtType.gameObject.SetActive(false);
	}

	/// <summary>
	/// Hides the option rows and all body texts. The _imgLine images are not touched here, and
	/// SetTooltipInfo re-enables them itself.
	/// </summary>
	protected void ClearBody()
	{
		if (_option != null)
		{
			for (int index = 0; index < _optionCount; index++)
			{
				if (_option[index]._imgOption != null)
					_option[index]._imgOption.gameObject.SetActive(false);
			}
		}
		
		if (_txtDescription != null)
			_txtDescription.gameObject.SetActive(false);	

		if (_txtStatus != null)
			_txtStatus.gameObject.SetActive(false);

		if (_txtComposeLv != null)
			_txtComposeLv.gameObject.SetActive(false);

		if (_txtMaxStatus != null)
			_txtMaxStatus.gameObject.SetActive(false);	
		
		if (_txtMaxEvolveStatus != null)
			_txtMaxEvolveStatus.gameObject.SetActive(false);	

		if (_txtJob != null)
			_txtJob.gameObject.SetActive(false);	

		if (_txtNeedLv != null)
			_txtNeedLv.gameObject.SetActive(false);
		
		if (_txtSellPrice != null)
			_txtSellPrice.gameObject.SetActive(false);

		if (_txtSellPriceValue != null)
			_txtSellPriceValue.gameObject.SetActive(false);		
	}

	/// <summary>
	/// All action buttons, their labels, the powder button and the equipped badge start hidden, and
	/// SetFromUIState turns on only the ones that apply.
	/// </summary>
	protected void ClearTail()
	{
		if (_btnPowder != null)
			_btnPowder.gameObject.SetActive(false);

		if (_btnForm != null && _txtBtnForm != null)
		{
			for (int index = 0; index < (int)eFORM_BTN_TYPE.MAX; index++)
			{
				if (_btnForm[index] != null)
					_btnForm[index].gameObject.SetActive(false);

				if (_txtBtnForm[index] != null)
					_txtBtnForm[index].gameObject.SetActive(false);
			}
		}

		if (_imgEquiped != null)
			_imgEquiped.gameObject.SetActive(false);
	}

	protected void ClearEtc()
	{
		if (_imgEquipSetBg != null)
			_imgEquipSetBg.gameObject.SetActive(false);

		if (_txtEquipSet != null)
			_txtEquipSet.gameObject.SetActive(false);	
	}

	/// <summary>
	/// Order matters. Clearing comes first. The context is stored before filling. SetFromUIState
	/// runs last, because it reads _isEquip and _isPlayerEquiped, which SetTooltipInfo sets.
	/// </summary>
	protected void UpdateTooltip(ItemBase item, eUI_TYPE uiType, Transform parentUI, bool bSupportTooltip = false)
	{
		ClearTooltip();
		_curItem = item;
		_eParentUItype = uiType;
		_parentUI = parentUI;
		_isSupportTooltip = bSupportTooltip;

		SetUITypeOption();

		SetTooltipInfo();

		SetFromUIState();
	}

	/// <summary>
	/// Example: SIMPLE with a NORMAL collider gives a 378x511 background, areas at y -51, a 460x628
	/// collider and a visible close button. NORMAL with FULL_SCREEN gives 378x628, areas at y 0, a
	/// 3000x3000 collider and a hidden close button.
	/// </summary>
	protected void SetLayout() 
	{
		float imgHeight = _fNormalImgBgHeight;
		float btnWidth = 460;
		float btnHeight = _fNormalImgBgHeight;
		float posGap = 0f;
		bool btnCloseActived = false;
		if (_eLayoutType == eLAYOUT_TYPE.SIMPLE)
		{
			imgHeight = _fSimpleImgBgHeight;
			posGap = _fSimpleLayoutUIGap;
			btnCloseActived = true;
		}

		if (_eColliderType == eCOLLIDER_TYPE.FULL_SCREEN)
		{
			btnWidth = 3000f;
			btnHeight = 3000f;
		}

		if (_imgBg != null)
			_imgBg.SetSize(_fImgBgWidth, imgHeight);

		for (int index = 0; index < (int)eAREATYPE.MAX; index++)
		{
			// Each area gets an absolute position rather than an added offset, so switching
			// layouts back and forth never adds up gaps.
			if (_AreaContainer[index] != null)
				_AreaContainer[index].localPosition = new Vector3(0f, posGap, 0f);
		}

		if (_btnBg != null)
		{
			var col = _btnBg.GetComponent<BoxCollider>();
			if (col != null)
				col.size = new Vector3(btnWidth, btnHeight, 0f);
		}

		if (_btnClose != null)
			_btnClose.gameObject.SetActive(btnCloseActived);
	}

	protected void SetUITypeOption()
	{
		// from ui type is 'UIOtherPlayerEquipInfo'
		if (_eParentUItype == eUI_TYPE.OTHER_PLAYER)
		{
			var uiInfo = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIOtherPlayerEquipInfo.GetDefaultName()) as UIOtherPlayerEquipInfo;
			if (uiInfo != null)
			{
				int charSeq = uiInfo.GetOtherCharSeq();
				if (charSeq > 0)
					_charSeq = charSeq;
			}
		}
	}

	/// <summary>
	/// With no item it closes the tooltip. In SIMPLE layout, itemCode becomes the table's equip
	/// code, so the icon, grade, name, level and job describe that item while _curItem stays the
	/// held one. The equip path runs when the table marks the item as equipment, or when the SIMPLE
	/// lookup gave a positive info code.
	/// </summary>
	protected void SetTooltipInfo()
	{
		if (_curItem == null)
		{
			CloseTooltip();
			return;
		}

		int itemCode = _curItem._ItemCode;

		// Lines are turned back on first, because an earlier item may have hidden or changed them.
		for (int index = 0; index < _lineCount; index++)
		{
			if (_imgLine[index] != null)
				_imgLine[index].gameObject.SetActive(true);
		}

		if (_eLayoutType == eLAYOUT_TYPE.SIMPLE)
		{
			_equipCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(itemCode, "get_equip_code");
			_equipInfoCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(itemCode, "get_equip_info");
			itemCode = _equipCode;
		}
		
		SetItemIcon(itemCode);
		SetGrade(itemCode);
		SetName(itemCode);

		if (_eLayoutType == eLAYOUT_TYPE.SIMPLE)
		{
			// SIMPLE layout keeps only the first line and shows no sell price.
			_imgLine[1].gameObject.SetActive(false);
			_imgLine[2].gameObject.SetActive(false);
		}
		else
		{
			SetSellprice(_curItem);
		}

		_isEquip = _curItem._ItemTableInfo.IsEquipmentItem;
		if (_isEquip || _equipInfoCode > 0)
		{
			SetEquipTooltip(itemCode);
		}
		else 
		{
			SetNonEquipTooltip(itemCode);
		}
	}

	/// <summary>
	/// In SIMPLE layout the slot shows a new item built from the code: an EquipmentItem when
	/// _equipInfoCode is positive, a plain ItemBase otherwise. In NORMAL layout it shows _curItem.
	/// </summary>
	protected void SetItemIcon(int ItemCode)
	{
		if (_ItemSlot == null)
			return;

		if (_curItem == null)
			return;

		_ItemSlot.SetEquipMarkAble(true);

		var item = _curItem;
		if (_eLayoutType == eLAYOUT_TYPE.SIMPLE)
		{
			if (_equipInfoCode > 0)
			{
				item = new EquipmentItem(ItemCode);
			}
			else
			{
				item = new ItemBase(ItemCode);
			}
		}
		_ItemSlot.SetData(item);
		_ItemSlot.SetToolTip(false, _eParentUItype, _parentUI);
	}

	/// <summary>
	/// In SIMPLE layout the stats come from a new EquipmentItem made from _equipCode, and the
	/// player-equip check and line animation are skipped. Rows are filled by SetDefault and then
	/// SetLockOption. Example: one default option plus one lock row gives a count of 2, so rows 1
	/// and 2 are shown and row 3 is hidden.
	/// </summary>
	protected void SetEquipTooltip(int ItemCode) 
	{
		_setOptionCount = 0;
		_txtStatus.gameObject.SetActive(true);
		_txtMaxStatus.gameObject.SetActive(true);
		_txtMaxEvolveStatus.gameObject.SetActive(true);
		EquipmentItem equips = null;

		if (_eLayoutType == eLAYOUT_TYPE.SIMPLE)
		{
			equips = new EquipmentItem(_equipCode);
		}

		if (equips == null)
		{
			equips = _curItem as EquipmentItem;
			CheckPlayerEquip(equips);
			for (int index = 0; index < _lineCount; index++)
			{
				// Lines play animation "1" when the hero wears this exact item, and "0" otherwise.
				_imgLine[index].PlayAnim((_isPlayerEquiped)? "1": "0");
			}
		}

		SetEquipType(equips);
		SetForge(equips);
		SetDefault(equips);
		SetLockOption(equips);

		for (int index = 0; index < _optionCount; index++)
		{
			bool bEnable = true;
			if (index >= _setOptionCount)
				bEnable = false;

			_option[index]._imgOption.gameObject.SetActive(bEnable);
		}

		SetNeedLevel(ItemCode);
		SetComposeLv(equips);
		SetJob(ItemCode);
	}

	/// <summary>
	/// Non-equipment gets background animation "0", no first line, a type text and a localized
	/// description.
	/// </summary>
	protected void SetNonEquipTooltip(int ItemCode)
	{
		_imgBg.PlayAnim("0");
		_imgLine[0].gameObject.SetActive(false);

		_imgLine[1].PlayAnim("0");
		_imgLine[2].PlayAnim("0");
		SetItemType(ItemCode);

		int stringCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(ItemCode, "description");
		_txtDescription.gameObject.SetActive(true);
		_txtDescription.Text = LocalizationUtil.GetMent(stringCode);
		
		// For these two item codes, the description's placeholder is filled with a value from
		// LocalizationUtil.GetValue times 100, formatted as two digits. For example, 0.05 becomes
		// "05".
		if(ItemCode == 100210008 || ItemCode == 100210009)
		{
			float gap = LocalizationUtil.GetValue(800402401);
			List<string> replace = new List<string>();
			replace.Add((gap*100).ToString("00"));
			Constants.StringReplace str = new StringReplace(_txtDescription.Text,replace.ToArray());
			_txtDescription.Text = str._NewText;
		}
	}

	/// <summary>
	/// A parent type not named in the switch shows no buttons at all, because ClearTail left them
	/// hidden.
	/// </summary>
	protected void SetFromUIState()
	{
		if (_isSupportTooltip)
			return;

		switch (_eParentUItype)
		{
		case eUI_TYPE.BAG:
			SetFormUIBag();
			break;
		case eUI_TYPE.STORAGE:
			SetFormUIStorage();
			break;
		case eUI_TYPE.OTHER_PLAYER:
		case eUI_TYPE.CHAT_ITEM:
			SetFormUINotPlayerInfo();
			break;
		case eUI_TYPE.EQUIP_ALCHEMY:
		case eUI_TYPE.EQUIP_CRAFT:
			SetFormUIEquipAlchemy();
			break;
		}
	}

	/// <summary>
	/// Chooses buttons by the parent bag's current state. _parentUI must carry a UIBag, since
	/// GetComponent's result is used without a check.
	/// </summary>
	protected void SetFormUIBag()
	{
		if (_parentUI == null)
			return;

		switch (_parentUI.GetComponent<UIBag>()._curBagState)
		{
		case UIBag.BagState.UICharacterState:
			var curState = _parentUI.GetComponent<UIBag>()._parent.GetComponent<UICharacterState>()._curState;
			switch(curState)
			{
			case UICharacterState.LeftState.ShowStorage:
			{
				// While storage is shown, the storage button is visible only for equipment,
				// because the enable flag is _isEquip.
				SetFormBtnEnable(eFORM_BTN_TYPE.STORAGE, _isEquip, 920204307);
			}
				break;
			default:
				{
					// Equipment always gets the upgrade button, and gets the equip button only
					// when the hero is not already wearing this item.
					if (_isEquip)
					{
						SetFormBtnEnable(eFORM_BTN_TYPE.UPGRADE, true, 920204316);
						if (!_isPlayerEquiped)
						{
							SetFormBtnEnable(eFORM_BTN_TYPE.EQUIP, true, 920204301);
						}
					}
					else
					{
						// The HasData checks cover items without these columns. A usable item
						// takes precedence: it shows the EQUIP button with its own text, and the
						// move-dungeon button appears only when the item is not usable.
						bool bQuickMove = false;
						if (SingletonGameObjectBase<DataTable>.Instance.HasData(_curItem._ItemCode, "quick_move"))
						{
							bQuickMove = ((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_curItem._ItemCode, "quick_move") > 0) ? true : false;
						}

						bool bUsable = false;
						if (SingletonGameObjectBase<DataTable>.Instance.HasData(_curItem._ItemCode, "use_item"))
						{
							bUsable = ((int)SingletonGameObjectBase<DataTable>.Instance.GetData(_curItem._ItemCode, "use_item") > 0) ? true : false;
						}

						if (bUsable)
						{
							SetFormBtnEnable(eFORM_BTN_TYPE.EQUIP, true, 920204308);
						}
						else if (bQuickMove)
						{
							SetFormBtnEnable(eFORM_BTN_TYPE.MOVE_DUNGEON, true, 920204314);
						}
					}
				}
				break;
			}
			break;
		// In the enchant state no button is shown. The tooltip closes at once and the item is sent
		// to the enchant controller, unless a check fails first.
		case UIBag.BagState.UIEquipEnchant:
			var select = _curItem;
			_parentUI.GetComponent<UIBag>().CloseToolTip(transform.name);
			if (_isEquip)
			{
				var reinforce = _parentUI.GetComponent<UIBag>()._parent.GetComponent<UIEquipEnchant>();
				if (reinforce == null)
					return;
				
				if (select._ItemTableInfo.EnchantAble == false)
				{
					UISystemFadeOutPopUp.Warning(920848004);
					return;
				}

				var equips = select as EquipmentItem;
				if (equips == null)
					break;

				// The enchant cap comes from one localization value for Weapon_AtkBasic items and
				// another for the rest. Example: a cap of 10 and an enchant level of 10 shows a
				// warning and selects nothing.
				if(equips._ItemTableInfo.StatusCode == ObjectStatusType.Weapon_AtkBasic)
				{
					if(equips._EnchantLevel >= Convert.ToInt32(LocalizationUtil.GetValue(800402201)))
					{
						UISystemFadeOutPopUp.Warning(920848006);
						return;
					}
				}else
				{
					if(equips._EnchantLevel >= Convert.ToInt32(LocalizationUtil.GetValue(800402202)))
					{
						UISystemFadeOutPopUp.Warning(920848006);
						return;
					}
				}

				SingletonBase<ItemManager>.Instance._ReinforceEquipController.SetTargetEquip(select._ItemSerialCode);
				reinforce.SetEnchantData();
			}
			break;
		case UIBag.BagState.UIEquipEvolve:
			if (_isEquip)
			{
				var equips = SingletonBase<ItemManager>.Instance._EvolveEquipController._TargetEquip;
				// The register button is offered unless this item, matched by serial code, is
				// already the evolve target.
				if (equips == null || equips._ItemSerialCode != _curItem._ItemSerialCode)
				{
					SetFormBtnEnable(eFORM_BTN_TYPE.REGIST, true, 920246008);
				}
			}
			break;
		case UIBag.BagState.UIEquipLevelUp:
			if (_isEquip)
			{
				SetFormBtnEnable(eFORM_BTN_TYPE.REGIST, true, 920252102);
			}
			break;
		}
	}

	protected void SetFormUIStorage()
	{
		SetFormBtnEnable(eFORM_BTN_TYPE.STORAGE, true, 920204315);
	}

	/// <summary>
	/// Hides the badge that CheckPlayerEquip may have shown, since that check compares against the
	/// local hero's own gear.
	/// </summary>
	protected void SetFormUINotPlayerInfo()
	{
		_imgEquiped.gameObject.SetActive(false);
	}

	/// <summary>
	/// For alchemy and craft parents, the powder button appears only in SIMPLE layout.
	/// </summary>
	protected void SetFormUIEquipAlchemy()
	{
		if (_eLayoutType == eLAYOUT_TYPE.SIMPLE)
		{
			SetPowder(_curItem._ItemCode);
		}
	}

	/// <summary>
	/// The label is shown and rewritten only when a positive text code is given. With the default
	/// 0, only the button's visibility changes.
	/// </summary>
	protected void SetFormBtnEnable(eFORM_BTN_TYPE eBtnType, bool bEnable, int nMentCode = 0)
	{
		if (_btnForm[(int)eBtnType] != null)
			_btnForm[(int)eBtnType].gameObject.SetActive(bEnable);

		if (_txtBtnForm[(int)eBtnType] != null && nMentCode > 0)
		{
			_txtBtnForm[(int)eBtnType].gameObject.SetActive(bEnable);
			_txtBtnForm[(int)eBtnType].Text = LocalizationUtil.GetMent(nMentCode);
		}
	}

	/// <summary>
	/// Only the color is set here. SetName, which runs next, supplies the text.
	/// </summary>
	public void SetGrade(int itemCode)
	{
		var itemInfo = new ItemTableInfo(itemCode);
		_txtName.SetColor(itemInfo.GradeColor(true));
	}

	/// <summary>
	/// The name is shown only when the table has a positive name code, so otherwise it stays hidden
	/// from ClearHead.
	/// </summary>
	public void SetName(int itemCode)
	{
		int stringCode = ItemTableInfo.GetItemInfo(itemCode).ItemNameCode;
		if (stringCode > 0)
		{
			_txtName.gameObject.SetActive(true);
			_txtName.Text = ItemTableInfo.GetItemInfo(itemCode).ItemName;
		}
	}

	/// <summary>
	/// Appends the enchant level to the name that SetName wrote, so it must run after SetName.
	/// Example: "Sword" with level 3 becomes "Sword + 3".
	/// </summary>
	public void SetForge(EquipmentItem equips)
	{
		if (equips._EnchantLevel > 0)
		{
			_txtName.gameObject.SetActive(true);
			StringBuilder sb = new StringBuilder();
			sb.Append(_txtName.Text);
			sb.Append(" + ");
			sb.Append(equips._EnchantLevel);
			_txtName.Text = sb.ToString();
			sb.Length = 0;
		}
	}

	/// <summary>
	/// A positive class shows the class name followed by a localized suffix, and class 0 shows a
	/// separate localized text.
	/// </summary>
	public void SetJob(int itemCode)
	{
		string replace = LocalizationUtil.GetMent(920204107);
		int itemClass = ItemTableInfo.GetItemInfo(itemCode).NeedClassInt;
		_txtJob.gameObject.SetActive(true);
		if (itemClass > 0)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(LocalizationUtil.FindName(itemClass));
			sb.Append(replace);
			_txtJob.Text = sb.ToString();
			sb.Length = 0;
		}
		else
		{
			_txtJob.Text = LocalizationUtil.GetMent(920204501);
		}
	}

	/// <summary>
	/// Looks up the hero's item in the same equip slot and compares serial codes. A match shows
	/// background animation "1" and the badge, and a missing item or another instance shows
	/// animation "0" and no badge.
	/// </summary>
	public void CheckPlayerEquip(EquipmentItem equips)
	{
		EquipmentItem equipItem = SingletonBase<ItemManager>.Instance.GetEquipParts(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _curItem._ItemTableInfo.EquipParts);

		if (equipItem == null)
		{
			_imgBg.PlayAnim("0");
			_imgEquiped.gameObject.SetActive(false);
			_isPlayerEquiped = false;
		}
		else if (equipItem._ItemSerialCode == equips._ItemSerialCode)
		{
			_imgBg.PlayAnim("1");
			_imgEquiped.gameObject.SetActive(true);
			_txtEquiped.Text = LocalizationUtil.GetMent(920248010);
			_isPlayerEquiped = true;
		}
		else 
		{
			_isPlayerEquiped = false;
			_imgBg.PlayAnim("0");
			_imgEquiped.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Only the first option is shown, with its value, in orange, and it takes the next free slot.
	/// </summary>
	public void SetDefault(EquipmentItem equip)
	{
		if (equip.GetOptionCount() > 0)
		{
			int optionValue1 = equip.GetOptionCode(0);
			string ment = LocalizationUtil.FindName(optionValue1);
			float value = equip.GetOptionValue(optionValue1);
			if (EquipItemOption.GetOptionData(optionValue1).BuffValueType == EquipItemOption.eBUFF_VALUE_TYPE._PERCENT)
				value *= 100f;

			_option[_setOptionCount]._imgOption.gameObject.SetActive(true);
			_option[_setOptionCount]._imgLock.gameObject.SetActive(false);
			
			Constants.StringReplace str = new StringReplace(ment, value.ToString("N0"));
			_option[_setOptionCount]._txtOption.Text = str._NewText;
			_option[_setOptionCount]._txtOption.gameObject.transform.localPosition = new Vector3(15f, 0f, 0f);
			_option[_setOptionCount]._imgOption.PlayAnim("1");
			_option[_setOptionCount]._txtOption.SetColor(new Color(238f * _colorReverse, 140f * _colorReverse, 29f * _colorReverse));

			_setOptionCount++;
		}
	}

	/// <summary>
	/// Walks the evolution chain and adds one locked row for each step where the option count
	/// changes. Example: current count 1, next evolution 2, the one after it 3: the loop calls
	/// SetLockText(1), then SetLockText(2), then stops when both counts are 3.
	/// </summary>
	public void SetLockOption(EquipmentItem equip)
	{
		int evolveNum = equip._ItemTableInfo.CurrentEvolutionGrade;
		int evolveItemCode = equip._ItemTableInfo.EvolutionItemCode;

		if (evolveItemCode > 0)
		{
			evolveNum += 1;

			int prevOption = equip._ItemTableInfo.OptionCount;
			var nextItem = new ItemTableInfo(evolveItemCode);
			int nextOption = nextItem.OptionCount;

			while (prevOption != nextOption)
			{
				SetLockText(evolveNum);
				prevOption = nextOption;

				int nextEvolveItemCode = nextItem.EvolutionItemCode;
				if (nextEvolveItemCode > 0)
				{
					var afterItem = new ItemTableInfo(nextEvolveItemCode);
					nextOption = afterItem.OptionCount;
					evolveNum += 1;
				}
				else
				{
					break;
				}
			}
		}
	}

	/// <summary>
	/// Evolve 1 or 2 builds "???(" plus a localized text whose placeholder gets the number, then
	/// ")". Evolve 3 and any other value use a second text with no replacement.
	/// </summary>
	public void SetLockText(int evolve)
	{
		string txtString;
		StringBuilder sb = new StringBuilder();
		sb.Append("???(");
		switch (evolve)
		{
		case 1:
		case 2:
			sb.Append(LocalizationUtil.GetMent(920204108));
			sb.Append(")");
			List<string> replace = new List<string>();
			
			replace.Add(evolve.ToString());
			Constants.StringReplace str = new StringReplace(sb.ToString(), replace.ToArray());
			txtString = str._NewText;
			break;
		case 3:
		default:
			sb.Append(LocalizationUtil.GetMent(920204109));
			sb.Append(")");
			txtString = sb.ToString();
			break;
		}

		// The locked row shows the lock icon at x 25, shifts the text to x 40 and tints it grey
		// (157, 147, 138 out of 255), then takes the next free row.
		_option[_setOptionCount]._imgLock.gameObject.SetActive(true);
		_option[_setOptionCount]._imgLock.gameObject.transform.localPosition = new Vector3(25f, 0f, 0f);
		_option[_setOptionCount]._txtOption.gameObject.transform.localPosition = new Vector3(40f, 0f, 0f);
		_option[_setOptionCount]._txtOption.SetColor(new Color(157f * _colorReverse, 147f * _colorReverse, 138f * _colorReverse));
		_option[_setOptionCount]._txtOption.Text = txtString;
		_setOptionCount++;
	}

	/// <summary>
	/// Compares against the hero's first level entry. A need of 0 leaves the text empty. Example:
	/// need 30 with hero level 25 gives red text "label : 30". A non-positive item code shows ": 1"
	/// and leaves the color unchanged.
	/// </summary>
	public void SetNeedLevel(int itemCode)
	{
		StringBuilder sb = new StringBuilder();

		string need = LocalizationUtil.GetMent(920204105);
		_txtNeedLv.gameObject.SetActive(true);
		if (itemCode > 0)
		{
			int needLevel = ItemTableInfo.GetItemInfo(itemCode).NeedLevel;
			if (needLevel == 0)
			{ 
				_txtNeedLv.Text = string.Empty;
			}
			else if (needLevel > SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value)
			{
				sb.Append(need);
				sb.Append(" : ");
				sb.Append(needLevel);
				_txtNeedLv.Text = sb.ToString();
				sb.Length = 0;

				Color color = new Color(195f * _colorReverse, 63f * _colorReverse, 63f * _colorReverse);
				_txtNeedLv.SetColor(color);
				sb.Append(LocalizationUtil.GetMent(920250011));
				sb.Append(needLevel.ToString("N0"));
				sb.Length = 0;
			}
			else
			{
				sb.Append(need);
				sb.Append(" : ");
				sb.Append(needLevel);
				_txtNeedLv.Text = sb.ToString();
				sb.Length = 0;
				_txtNeedLv.SetColor(new Color(1f, 1f, 1f));
			}
		}
		else 
		{
			sb.Append(need);
			sb.Append(" : 1");
			_txtNeedLv.Text = sb.ToString();
			sb.Length = 0;	
		}
	}

	/// <summary>
	/// Accessories get an empty text that stays hidden. Other items get the label in one inline
	/// color tag and "level / max" in white. For example, level 5 with max 20 reads "5 / 20".
	/// </summary>
	public void SetComposeLv(EquipmentItem equips)
	{
		if (equips == null)
			return;
		
		if (equips._ItemTableInfo.IsAccessory)
		{
			_txtComposeLv.Text = string.Empty;
			return;
		}

		_txtComposeLv.gameObject.SetActive(true);
		StringBuilder sb = new StringBuilder();
		sb.Append("[#E8E174]");
		sb.Append(LocalizationUtil.GetMent(920204106));
		sb.Append("   [#FFFFFF]");

		int maxLevel = equips._ItemTableInfo.MaxLevel;
		sb.Append(equips._Level.ToString("N0"));
		sb.Append(" / ");
		sb.Append(maxLevel.ToString("N0"));
		_txtComposeLv.Text = sb.ToString();
		sb.Length = 0;
	}

	/// <summary>
	/// This overload always shows level 1 against the table's max level for the code, with no color
	/// tags.
	/// </summary>
	public void SetComposeLv(int itemCode)
	{
		_txtComposeLv.gameObject.SetActive(true);
		int maxLevel = ItemTableInfo.GetItemInfo(itemCode).MaxLevel;
		StringBuilder sb = new StringBuilder();
		sb.Append(LocalizationUtil.GetMent(920204106));
		sb.Append(" : 1 / ");
		sb.Append(maxLevel.ToString("N0"));
		_txtComposeLv.Text = sb.ToString();
		sb.Length = 0;

	}

	/// <summary>
	/// A sellable item shows the label, the price in a gold-tinted tag with N0 grouping, and the
	/// gold icon 20 units left of the text's width: a width of 60 puts it at x -80. Otherwise the
	/// value field shows a red localized text, and the label and icon are hidden.
	/// </summary>
	public void SetSellprice(ItemBase item)
	{
		StringBuilder sb = new StringBuilder();
		if (item._ItemTableInfo.SellAble)
		{
			_txtSellPrice.gameObject.SetActive(true);
			_txtSellPrice.Text = LocalizationUtil.GetMent(920204110);
			sb.Append("[#F5CD6D]");
			sb.Append(item._ItemTableInfo.SellPrice.ToString("N0"));
			_txtSellPriceValue.gameObject.SetActive(true);
			_txtSellPriceValue.Text = sb.ToString();
			sb.Length = 0;
			_imgGold.gameObject.SetActive(true);
			_imgGold.gameObject.transform.localPosition = 
				new Vector3(-(20f + _txtSellPriceValue.TotalWidth), _imgGold.gameObject.transform.localPosition.y, _imgGold.gameObject.transform.localPosition.z);
		}
		else
		{
			_txtSellPrice.gameObject.SetActive(false);
			_imgGold.gameObject.SetActive(false);
			sb.Append("[#FF2929]");
			sb.Append(LocalizationUtil.GetMent(920204115));
			_txtSellPriceValue.gameObject.SetActive(true);
			_txtSellPriceValue.Text = sb.ToString();
			sb.Length = 0;
		}
	}

	/// <summary>
	/// Shows the grade name, a space and the equip part name, colored by grade.
	/// </summary>
	public void SetEquipType(EquipmentItem equip)
	{
		_txtType.gameObject.SetActive(true);
		StringBuilder sb = new StringBuilder();
		sb.Append(equip._ItemTableInfo.GradeName);
		sb.Append(" ");
		sb.Append(equip._ItemTableInfo.EquipPartsName);

		_txtType.Text = sb.ToString();
		sb.Length = 0;
		_txtType.SetColor(equip._ItemTableInfo.GradeColor(true));
	}

	public void SetItemType(int itemCode)
	{
		_txtType.gameObject.SetActive(true);
		_txtType.Text = ItemTableInfo.GetItemInfo(itemCode).ItemType;
		_txtType.SetColor(new Color(1f, 1f, 1f));
	}

	/// <summary>
	/// The alchemy parent shows the icon and the "price_powder" value, right-anchored at x 75. The
	/// craft parent hides the icon and shows a centered localized text at x 0. _powder is set only
	/// for alchemy.
	/// </summary>
	public void SetPowder(int itemCode)
	{
		if (_btnPowder == null)
			return;

		_btnPowder.gameObject.SetActive(true);
		if (_eParentUItype == eUI_TYPE.EQUIP_ALCHEMY)
		{
			_imgPowder.gameObject.SetActive(true);
			_powder = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(itemCode, "price_powder");
			_txtPowder.Text = _powder.ToString("N0");
			_txtPowder.transform.localPosition = new Vector3(75f, 0f, -10f);
			_txtPowder.SetAnchor(SpriteText.Anchor_Pos.Middle_Right);
		}
		else if (_eParentUItype == eUI_TYPE.EQUIP_CRAFT)
		{
			_imgPowder.gameObject.SetActive(false);
			_txtPowder.Text = LocalizationUtil.GetMent(920278705);
			_txtPowder.transform.localPosition = new Vector3(0f, 0f, -10f);
			_txtPowder.SetAnchor(SpriteText.Anchor_Pos.Middle_Center);
		}
	}

	/// <summary>
	/// Overrides the collider size chosen by SetLayout until the next Setup call.
	/// </summary>
	public void SetBtnBgSize(Vector2 size)
	{
		var col = _btnBg.GetComponent<BoxCollider>();
		if (col != null)
			col.size = size;
	}

	#region AddDelegate
	/// <summary>
	/// Only a tap acts. For equipment opened from the bag's character state, it stores the item
	/// when storage is shown, or else checks equipability and the level and then equips it and
	/// refreshes the bag. From storage it takes the item out. For a non-equip item, only the Item
	/// category with SortType 4 is used.
	/// </summary>
	protected void OnClickEquip(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		PlayClickAction(ptr.targetObj.transform);
		PlayUISound(UIConstants.UISound.button_basic);
		
		if (_isEquip)
		{
			if (_eParentUItype == eUI_TYPE.BAG)
			{
				if (_parentUI == null)
					return;
				
				var bagState = _parentUI.GetComponent<UIBag>()._curBagState;
				switch (bagState)
				{
				case UIBag.BagState.UICharacterState:
					var curLeftState = _parentUI.GetComponent<UIBag>()._parent.GetComponent<UICharacterState>()._curState;
					if (curLeftState == UICharacterState.LeftState.ShowStorage)
					{
						PlayUISound(UIConstants.UISound.effect_regist);
						SingletonBase<ItemManager>.Instance.KeepVillageStorage(_curItem._ItemSerialCode);
					}
					else
					{
						EquipmentItem equips = _curItem as EquipmentItem;
						if (equips._ItemTableInfo.IsEquipable())
						{
							if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value < equips._ItemTableInfo.NeedLevel)
							{
								UISystemFadeOutPopUp.Warning(920804001);
							}
							else
							{
								SingletonBase<ItemManager>.Instance.Equip(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _curItem._ItemSerialCode);
								PlayUISound(UIConstants.UISound.effect_regist);
								_parentUI.GetComponent<UIBag>().SetPage(true);
							}
						}
						else
						{
							UISystemFadeOutPopUp.Warning(920804002);
						}
					}
					break;
				default:
					break;
				}
			}
			else if (_eParentUItype == eUI_TYPE.STORAGE)
			{
				PlayUISound(UIConstants.UISound.effect_clear);
				SingletonBase<ItemManager>.Instance.TakeoutVillageStorage(_curItem._ItemSerialCode);
			}
		}
		else
		{
			CodeTableCategory eCategory = Constans.GetCategory(_curItem._ItemCode);
			switch (eCategory)
			{
			case CodeTableCategory.ItemParts:
				break;
			case CodeTableCategory.Item:
				if (_curItem._ItemTableInfo.SortType == 4)
					SingletonBase<ItemManager>.Instance.UseItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _curItem._ItemSerialCode, SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot);
				break;
			default:
				break;
			}
		}
	}

	protected void OnClickUpgrade(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		PlayClickAction(ptr.targetObj.transform);
		PlayUISound(UIConstants.UISound.button_basic);

		if (_eParentUItype == eUI_TYPE.BAG)
		{
			if (_parentUI == null)
				return;
		}
	}

	/// <summary>
	/// Unlike the other handlers, it plays no click animation before closing.
	/// </summary>
	protected void OnClickClose(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		PlayUISound(UIConstants.UISound.button_basic);

		SingletonGameObjectBase<TooltipManager>.Instance.CloseItemTooltip();
	}

	/// <summary>
	/// Opens UIMoveDungeon for the current item's code together with a text code.
	/// </summary>
	protected void OnClickMoveDungeon(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		PlayClickAction(ptr.targetObj.transform);
		PlayUISound(UIConstants.UISound.button_basic);

		UIMoveDungeon.Create(_curItem._ItemCode, 920206001);
	}

	/// <summary>
	/// In the evolve state, the item must have a positive max grade and be below it. It is then set
	/// as the target on UIEquipEvolve, found on the parent's parent transform, and the tooltip
	/// closes. Example: max 3 and current 3 shows a warning.
	/// </summary>
	protected void OnClickRegist(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		PlayClickAction(ptr.targetObj.transform);
		PlayUISound(UIConstants.UISound.effect_regist);

		var equips = _curItem as EquipmentItem;
		if (_eParentUItype == eUI_TYPE.BAG)
		{
			if (_parentUI == null)
				return;

			var bagState = _parentUI.GetComponent<UIBag>()._curBagState;
			switch (bagState)
			{
			case UIBag.BagState.UIEquipEvolve:
				if (equips._ItemTableInfo.MaxEvolutionGrade > 0)
				{
					if (equips._ItemTableInfo.CurrentEvolutionGrade < equips._ItemTableInfo.MaxEvolutionGrade)
					{
						_parentUI.transform.parent.GetComponent<UIEquipEvolve>().SetTargetEquipSerial(_curItem._ItemSerialCode);
						_parentUI.GetComponent<UIBag>().CloseToolTip(transform.name);
					}
					else
					{
						UISystemFadeOutPopUp.Warning(920848007);
					}
				}
				else
				{
					UISystemFadeOutPopUp.Warning(920848003);
				}
				break;
			// In the level-up state, the item must be composeable and below its max level. A
			// confirm popup is shown, the item is handed to UIEquipLevelUp if that is found, and
			// the tooltip closes.
			case UIBag.BagState.UIEquipLevelUp:
				if (_curItem._ItemTableInfo.ComposeAble)
				{
					if (equips._Level < equips._ItemTableInfo.MaxLevel)
					{
						UISystemFadeOutPopUp.Confirm(920852101);
						
						UIEquipLevelUp equipLevelUpUI = _parentUI.transform.parent.GetComponent<UIEquipLevelUp>();
						
						if(equipLevelUpUI != null)
						{
							equipLevelUpUI.SetItem(equips, true);
						}
						
						_parentUI.GetComponent<UIBag>().CloseToolTip(transform.name);
					}
					else
					{
						UISystemFadeOutPopUp.Warning(920848002);
					}
				}
				else
				{
					UISystemFadeOutPopUp.Warning(920848001);
				}
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Performs the same storage moves as OnClickEquip's storage branches. A non-equip item does
	/// nothing here.
	/// </summary>
	protected void OnClickStorage(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		PlayClickAction(ptr.targetObj.transform);
		PlayUISound(UIConstants.UISound.button_basic);
		
		if (_isEquip)
		{
			if (_eParentUItype == eUI_TYPE.BAG)
			{
				if (_parentUI == null)
					return;
				
				var bagState = _parentUI.GetComponent<UIBag>()._curBagState;
				switch (bagState)
				{
				case UIBag.BagState.UICharacterState:
					var curLeftState = _parentUI.GetComponent<UIBag>()._parent.GetComponent<UICharacterState>()._curState;
					if (curLeftState == UICharacterState.LeftState.ShowStorage)
					{
						PlayUISound(UIConstants.UISound.effect_regist);
						SingletonBase<ItemManager>.Instance.KeepVillageStorage(_curItem._ItemSerialCode);
					}
					break;
				default:
					break;
				}
			}
			else if (_eParentUItype == eUI_TYPE.STORAGE)
			{
				PlayUISound(UIConstants.UISound.effect_clear);
				SingletonBase<ItemManager>.Instance.TakeoutVillageStorage(_curItem._ItemSerialCode);
			}
		}
	}

	/// <summary>
	/// The alchemy path acts only when the hero's powder covers _powder. A full equip inventory
	/// shows a popup, and otherwise a confirm popup shows the price. The craft path hands the
	/// current item code to the craft controller.
	/// </summary>
	protected void OnClickPowder(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		PlayClickAction(ptr.targetObj.transform);
		PlayUISound(UIConstants.UISound.button_basic);

		if (_eParentUItype == eUI_TYPE.EQUIP_ALCHEMY)
		{
			if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Powder._Value >= _powder)
			{
				CharacterInventory charInven = SingletonBase<ItemManager>.Instance.GetInventory<CharacterInventory>(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

				if(charInven.GetRemainItemSlotCount(InventoryCategory.Equip) <= 0)
				{
					UISystemFadeOutPopUp.Confirm(920854103);
				}
				else
				{
					UISystemPopUp.Show(new SystemPopupInfo(920809102, () =>
					{
						// _equipCode and _equipInfoCode were filled by SetTooltipInfo, because the
						// powder button appears only in SIMPLE layout. A positive info code asks
						// for fixed item info, and otherwise random info is requested.
						TempItemInfo itemInfo = (_equipInfoCode > 0) ? SingletonBase<ItemManager>.Instance.GetFixedItemInfo(_equipCode, _equipInfoCode, 1, false) :
							SingletonBase<ItemManager>.Instance.GetRandomItemInfo(string.Empty, _equipCode, 1, false);
						
						if (itemInfo != null)
						{
							// The request carries the single item info and the price, and the
							// tooltip closes when the response callback runs.
							ProtocolManager.Instance.itemProtocol.RequestAlchemyItem(new TempItemInfo[] { itemInfo }, _powder, (obj) =>
							{
								CloseTooltip();	
							});
						}
					}, null, UISystemPopUp.ButtonTextCode.OK , UISystemPopUp.ButtonTextCode.Cancel , null , new string[] { _powder.ToString("N0") }),false);
				}
			}
		}
		else if (_eParentUItype == eUI_TYPE.EQUIP_CRAFT)
		{
			SingletonBase<ItemManager>.Instance._EquipCraftController.TryCraft(_curItem._ItemCode);
		}
	}

	#endregion
}
