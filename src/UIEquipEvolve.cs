/*
 * Runs an equipment evolution window. The user picks a target from the bag, sees the target and
 * its outcome side by side with stats and costs, checks five ingredient slots, and can open a
 * material tooltip that offers crafting from sub-materials or a jump to a dungeon. Create calls
 * Setup on widgets that SetChild has already located. Bag picks, Refresh and the static
 * CallSetStep then drive the SetStep state machine. ItemManager.Instance._EvolveEquipController
 * holds the shared state: target, outcome, resource list and prices. _listMat and _selectMatarial
 * keep the tooltip drill-down position between clicks.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIEquipEvolve : UIContainerBase
{
	//버튼
	protected BTButton _btnOutBg;
	protected UIButton _btnEvolve;

	//아웃풋
	protected BTButton _btnResultBg;
	protected BTButton _btResultNameBg;

	//타겟
	private BTButton[] _btnItemBg;
	protected BTButton _btnTargetBg;
	protected BTButton _btTargetNameBg;
	protected UIText[] _txtItemName;

	//이미지
	protected PackedSprite _imgOutput;
	protected PackedSprite _imgPlus;

	//재료
	protected BTButton _btnIngredientBg;
	protected UIBtnEquipEvolve[] _btnIngredient;
	/// <summary>
	/// Must match the five entries of slotPos in Setup, and SetIngredientEquips reads this many
	/// entries from the controller's resource list.
	/// </summary>
	protected int _ingredientCount = 5;	
	protected PackedSprite _imgIngredientNameBg;

	//툴팁
	protected UIButton _btnToolTip;
	protected UIText _txtToolTipItemName;
	protected UIText _txtToolTipItemType;		
	protected UIText _txtToolTipITemDescription;		
	protected Transform _slotToolTipItem;
	private UIItem _uiItemTooltip;

	//타이틀
	protected UICommonBase _commonTitle;

	public UIBag _uiBag;
	public bool _isBlackSmith;
	public EvolveStep _curStep = EvolveStep.None;
	public int _targetSeq = 0;
	/// <summary>
	/// Empty means no preselected target, so Setup skips telling the controller and starts at
	/// target selection.
	/// </summary>
	public string _targetSerialCode = string.Empty;
	/// <summary>
	/// Item code shown in the material tooltip. The move-dungeon button acts only while it is above
	/// 0.
	/// </summary>
	public int _toolTipItemCode = 0;
	/// <summary>
	/// Index of the last ingredient slot clicked. SetIngredientEquips re-selects it after the slots
	/// are rebuilt, so the tooltip reopens on the same material.
	/// </summary>
	public int _selectMatarial = 0;

	/// <summary>
	/// SetStep dispatches on these values. IngredientSelect only forwards to IngredientSet, and
	/// None and Evolve trigger no work.
	/// </summary>
	public enum EvolveStep
	{
		None,
		TargetSelect,
		TargetSet,
		IngredientSelect,
		IngredientSet,
		Evolve,
	}

	/// <summary>
	/// Indexed by eEVOLVE_SLOT. SetChild places an EvolveResult at RESULT, so only that entry
	/// carries the option labels.
	/// </summary>
	private EvolveBase[] _evolveItem;

	/// <summary>
	/// MAX is the slot count and sizes the per-slot arrays.
	/// </summary>
	public enum eEVOLVE_SLOT
	{
		TARGET = 0,
		RESULT,
		MAX,
	}

	/// <summary>
	/// UI references for one side of the evolution display: icon slot, stat label, stat value and
	/// item icon.
	/// </summary>
	public class EvolveBase
	{
		public Transform _slotItem;
		public UIText _txtMent;
		public UIText _txtValue;
		public UIItem _uiItem;
	}

	public class EvolveResult : EvolveBase
	{
		public UIText _txtNewOption;
		public UIText _txtPassiveOption;
	}

	/// <summary>
	/// Indexed by eEVOLVE_COST_TYPE: gold text first, hero coin text second.
	/// </summary>
	private UIText[] _evolveCost;

	public enum eEVOLVE_COST_TYPE
	{
		GOLD = 0,
		HERO_COIN,
		MAX,
	}

	/// <summary>
	/// The type name is the key that CallSetStep and SetTargetEquipSerial use to look windows up in
	/// UIControlManager.
	/// </summary>
	public static string GetDefaultName()
	{
		return typeof(UIEquipEvolve).Name;
	}

	#region UI Create시 필요한 static함수
	/// <summary>
	/// Builds the container through the base factory and then runs Setup, which also opens the
	/// window.
	/// </summary>
	static public UIEquipEvolve Create(string targetSerial, bool isBlackSmith = true)
	{
		UIEquipEvolve wnd = UIContainerBase.Create<UIEquipEvolve>(GetDefaultName(), 351110, false);
		wnd.Setup(targetSerial, isBlackSmith);

		return wnd;
	}
	#endregion

    #region UIBase
	protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
		Close();
    }
    #endregion

	protected override void _Awake()
	{
		BackStepUI();
	}

    /// <summary>
    /// Tears down in this order: title bar, evolution controller, this container. It refreshes the
    /// character state window only when this window was not opened from the blacksmith, then closes
    /// the evolution-able alert.
    /// </summary>
    protected override void CloseProccess()
    {
		base.CloseProccess();

		if (_commonTitle != null)
		{
			_commonTitle.Close();
		}

		// Releases the controller state that every step and Refresh read from.
		ItemManager.Instance.ReleaseEvolutionItemController();

		UIControlManager.Instance.DestroyUIContainer(_name);
		
		//장비 강화하러 들어왔을 경우 캐릭터 스테이터스 UI를 그대로 가져와야 되므로 나간 시점을 리프레쉬 시킴
		if(_isBlackSmith == false)
		{
			UIControlManager.Instance.RefreshUIContainer(UICharacterState.GetDefaultName());	
		}

		AlertManager.Instance.OnCloseContent(Constants.AlertType.ItemEvolutionAble);
	}

	/// <summary>
	/// Looks up child widgets by name. Setup depends on the slot transforms, ingredient background
	/// and tooltip slot found here, so this must run before Setup.
	/// </summary>
	protected override void SetChild()
	{
		base.SetChild();

		_btnOutBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnOutBg");
		_btnEvolve = UIContainerRoot.AddInputDelegate<UIButton>(_btnOutBg.transform, "_btnEvolve", OnClickEvolve);	

		_btnResultBg = UIContainerRoot.FindChildComponent<BTButton>(_btnOutBg.transform, "_btnResultBg");
		_btResultNameBg = UIContainerRoot.FindChildComponent<BTButton>(_btnResultBg.transform, "_btResultNameBg");

		_btnTargetBg = UIContainerRoot.FindChildComponent<BTButton>(_btnOutBg.transform, "_btnTargetBg");
		_btTargetNameBg = UIContainerRoot.FindChildComponent<BTButton>(_btnTargetBg.transform, "_btTargetNameBg");

		// Both slots use the child name _btnItemBg. The different parent transform searched is
		// what tells them apart.
		_btnItemBg = new BTButton[(int)eEVOLVE_SLOT.MAX];
		_btnItemBg[(int)eEVOLVE_SLOT.TARGET] = UIContainerRoot.FindChildComponent<BTButton>(_btnTargetBg.transform, "_btnItemBg");
		_btnItemBg[(int)eEVOLVE_SLOT.RESULT] = UIContainerRoot.FindChildComponent<BTButton>(_btnResultBg.transform, "_btnItemBg");

		_txtItemName = new UIText[(int)eEVOLVE_SLOT.MAX];
		_txtItemName[(int)eEVOLVE_SLOT.TARGET] = UIContainerRoot.FindChildComponent<UIText>(_btTargetNameBg.transform, "_txtTargetName");
		_txtItemName[(int)eEVOLVE_SLOT.RESULT] = UIContainerRoot.FindChildComponent<UIText>(_btResultNameBg.transform, "_txtResultName");
		
		_evolveItem = new EvolveBase[(int)eEVOLVE_SLOT.MAX];
		_evolveItem[(int)eEVOLVE_SLOT.TARGET] = new EvolveBase();
		_evolveItem[(int)eEVOLVE_SLOT.RESULT] = new EvolveResult();

		// Fills each slot's references. The cast succeeds only for the RESULT entry, so only it
		// gets the new-option and passive-option labels.
		for (int i = 0; i < (int)eEVOLVE_SLOT.MAX; i++)
		{
			_evolveItem[i]._slotItem = UIContainerRoot.FindChildComponent<Transform>(_btnItemBg[i].transform, "_slotItem");
			_evolveItem[i]._txtMent = UIContainerRoot.FindChildComponent<UIText>(_evolveItem[i]._slotItem, "_txtMent");
			_evolveItem[i]._txtValue = UIContainerRoot.FindChildComponent<UIText>(_evolveItem[i]._slotItem, "_txtValue");

			EvolveResult result = _evolveItem[i] as EvolveResult;
			if( result != null)
			{
				result._txtNewOption = UIContainerRoot.FindChildComponent<UIText>(_evolveItem[i]._slotItem, "_txtNewOption");
				result._txtPassiveOption = UIContainerRoot.FindChildComponent<UIText>(_evolveItem[i]._slotItem, "_txtPassiveOption");
			}
		}

		_imgOutput = UIContainerRoot.FindChildComponent<PackedSprite>(_btnOutBg.transform, "_imgOutput");
		_imgPlus = UIContainerRoot.FindChildComponent<PackedSprite>(_btnOutBg.transform, "_imgPlus");

		_btnIngredientBg = UIContainerRoot.FindChildComponent<BTButton>(_btnOutBg.transform, "_btnIngredientBg");
		_imgIngredientNameBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnIngredientBg.transform, "_imgIngredientNameBg");

		_btnToolTip = UIContainerRoot.FindChildComponent<UIButton>(_btnOutBg.transform, "_btnToolTip");
		_txtToolTipItemName = UIContainerRoot.FindChildComponent<UIText>(_btnToolTip.transform, "_txtToolTipItemName");
		_txtToolTipItemType = UIContainerRoot.FindChildComponent<UIText>(_btnToolTip.transform, "_txtToolTipItemType");
		_slotToolTipItem = UIContainerRoot.FindChildComponent<Transform>(_btnToolTip.transform, "_slotToolTipItem");
		
		// Each row of evolveCosts pairs a background name with the text name inside it. The row
		// order must follow eEVOLVE_COST_TYPE: gold, then hero coin.
		_evolveCost = new UIText[2];
		string[,] evolveCosts = 
		{
			{"_imgGoldBg",		"_txtGold"},  
			{"_imgHeroCoinBg",	"_txtHeroCoin"},
		};

		for (int i = 0; i < 2; i++)
		{
			BTButton btn = UIContainerRoot.FindChildComponent<BTButton>(_btnIngredientBg.transform, evolveCosts [i, 0]) as BTButton;
			_evolveCost [i] = UIContainerRoot.FindChildComponent<UIText>(btn.transform, evolveCosts [i, 1]) as UIText;
		}
		
		_groupMoveDungeon = UIContainerRoot.FindChildComponent<Transform>(_btnToolTip.transform, "_groupMoveDungeon");
		_txtToolTipITemDescription = UIContainerRoot.FindChildComponent<UIText>(_groupMoveDungeon, "_txtToolTipITemDescription");
		UIContainerRoot.AddInputDelegate<UIButton>(_groupMoveDungeon, "_btnMoveDungeon", OnClickMoveDungeon);

		//제작
		_groupCreate = UIContainerRoot.FindChildComponent<Transform>(_btnToolTip.transform, "_groupCreate");
		// Builds CRAFT_MATERIAL_MAX sub-material slots named _slotItem0, _slotItem1 and so on. A
		// press on slot i calls SelectSubMaterial(i).
		_btnCraftMaterial = new UIBtnEquipEvolve[CRAFT_MATERIAL_MAX];
		for (int i = 0; i < CRAFT_MATERIAL_MAX; ++i)
		{
			Transform trSlot = UIContainerRoot.FindChildComponent<Transform>(_groupCreate, "_slotItem"+ i);
			_btnCraftMaterial[i] = UIBtnEquipEvolve.Create(trSlot, Vector3.zero);
			_btnCraftMaterial[i].SetCmdLBtnDown(new CmdEquipEvolveCraftItemSelect(this, i));
		}

		_btnCreateAndMoveDungeon = UIContainerRoot.AddInputDelegate<UIButton>(_groupCreate, "_btnCreate", CreateAndMove);
		_txtCreateAndMoveDungeon = UIContainerRoot.FindChildComponent<UIText>(_btnCreateAndMoveDungeon.transform, "_txtCreate");
		_btnBack = UIContainerRoot.AddInputDelegate<UIButton>(_groupCreate, "_btnBack", Back);
	}

	/// <summary>
	/// With a serial and not from the blacksmith, the window goes straight to the target and its
	/// ingredients. Otherwise it starts at target selection, even if a serial was passed.
	/// </summary>
	public void Setup(string targetSerial, bool isBlackSmith)
	{
		_targetSerialCode = targetSerial;

		if (_targetSerialCode != string.Empty)
			ItemManager.Instance._EvolveEquipController.SetTargetEquip(targetSerial);

		_isBlackSmith = isBlackSmith;

		//재료아이템 슬롯 생성
		_btnIngredient = new UIBtnEquipEvolve[_ingredientCount];
		// Local positions under _btnIngredientBg: two on the top row, one in the middle, two on
		// the bottom. Slot i uses slotPos[i].
		Vector3[] slotPos =
		{
			new Vector3(-115f, -75f, -10f),
			new Vector3(115f, -75f, -10f),
			new Vector3(0f, -125f, -10f),
			new Vector3(-115f, -165f, -10f),
			new Vector3(115f, -165f, -10f),
		};

		for (int i = 0; i < _ingredientCount; i++)
		{
			_btnIngredient[i] = UIBtnEquipEvolve.Create(_btnIngredientBg.transform, slotPos[i]);
			_btnIngredient[i].SetCmdLBtnDown(new CmdEquipEvolveSelectMat(this, i));
		}
		//타이틀
		if ( _commonTitle == null )
		{
			_commonTitle = UICommonBase.Create(	UIConstants.TitleUI.UIEquipEvolve,
			                                   	UIConstants.Property.Gold,
			                                   	UIConstants.Property.Gem,
			                                   	UIConstants.Property.HeroCoin);
		}

		// One item icon per slot. SetTargetEquip later fills these with target and outcome data.
		for (int i = 0; i < (int)eEVOLVE_SLOT.MAX; i++)
		{
			_evolveItem[i]._uiItem = UIItem.Create(_evolveItem[i]._slotItem, Vector2.zero, 1f);
			_evolveItem[i]._uiItem.SetSlot(true);
			_evolveItem[i]._uiItem.SetEquipMarkAble(true);
		}
		_uiItemTooltip = UIItem.Create(_slotToolTipItem, Vector2.zero, 0.8f);
		_uiItemTooltip.SetEquipMarkAble(true);

		// The tooltip starts hidden, and the evolve button stays disabled until
		// SetIngredientEquips finds no lacking ingredient.
		_btnToolTip.gameObject.SetActive(false);
		SetEvolveBtn();

		if (_targetSerialCode != string.Empty && !_isBlackSmith)
		{
			_curStep = EvolveStep.TargetSet;
		}
		else
		{
			_curStep = EvolveStep.TargetSelect;
		}

		// The bag must exist before SetStep runs, because the TargetSet step calls
		// _uiBag.SetEvolveSelectTxt.
		_uiBag = UIBag.Create(transform, UIBag.BagState.UIEquipEvolve, InventoryCategory.Equip);
		_uiBag.SetCmdSelectedItem(CmdSelectedItem);

		if (_targetSerialCode != string.Empty && !_isBlackSmith)
		{
			SetStep(EvolveStep.TargetSet);
			SetStep(EvolveStep.IngredientSelect);
		}
		else
		{
			SetStep(EvolveStep.TargetSelect);
		}

		Open();
	}

	/// <summary>
	/// Sets the target on the controller, mirrors the selection in the character state bag if that
	/// window is open, then shows the target and its ingredients.
	/// </summary>
	public void SetTargetEquipSerial(string itemSerial)
	{
		ItemManager.Instance._EvolveEquipController.SetTargetEquip(itemSerial);
		_targetSerialCode = itemSerial;

		if (UIControlManager.Instance.IsExistUIContainer(UICharacterState.GetDefaultName()))
		{
			UICharacterState wnd = UIControlManager.Instance.GetUIContainerBase(UICharacterState.GetDefaultName()) as UICharacterState;
			if (wnd != null && wnd._uiBag != null)
				wnd._uiBag.SetCurItem(itemSerial);
		}

		SetStep(EvolveStep.TargetSet);
		SetStep(EvolveStep.IngredientSelect);
	}

	/// <summary>
	/// Shows or hides the two name labels, skipping any the lookup did not find.
	/// </summary>
	public void SetEquipState(bool isOn)
	{
		for (int i = 0; i < (int)eEVOLVE_SLOT.MAX; i++)
		{
			if (_txtItemName[i] == null)
				continue;

			_txtItemName[i].gameObject.SetActive(isOn);
		}
	}

	/// <summary>
	/// Reads target and outcome from the controller in eEVOLVE_SLOT order. A null entry is skipped
	/// and keeps its previous display.
	/// </summary>
	public void SetTargetEquip()
	{
		SetEquipState(true);

		EquipmentItem[] targetEquip = new[] { ItemManager.Instance._EvolveEquipController._TargetEquip, ItemManager.Instance._EvolveEquipController._OutcomeEquip };

		_btnResultBg.gameObject.SetActive(true);
		_imgOutput.gameObject.SetActive(true);

		for (int i = 0; i < (int)eEVOLVE_SLOT.MAX; i++)
		{
			if (targetEquip[i] == null)
				continue;

			_evolveItem[i]._uiItem.SetData(targetEquip[i]);
			SetEvolveInfo(_evolveItem[i]);
			SetEquipName(_txtItemName[i], targetEquip[i]);
		}

		// Costs are taken from the target slot's table info, not from the controller price fields
		// that OnClickEvolve checks.
		SetEvolveCostInfo(_evolveItem[(int)eEVOLVE_SLOT.TARGET]._uiItem._item);
	}

	/// <summary>
	/// Shows attack range for weapons and defense otherwise: OffenseMin 10 and OffenseMax 15 become
	/// "10 ~ 15". For the result slot it also compares against the target slot, so the target must
	/// be filled first, which SetTargetEquip's TARGET-then-RESULT loop ensures.
	/// </summary>
	private void SetEvolveInfo(EvolveBase data)
	{
		if(data == null || data._uiItem == null || data._uiItem._item == null)
			return;
		
		ItemTableInfo item = data._uiItem._item._ItemTableInfo;
		EquipmentItem targetEquip = data._uiItem._item as EquipmentItem;

		if (targetEquip == null)
			return;

		// A weapon is recognised by its basic-attack status code, and that choice also picks the
		// localized label code.
		bool isWeapon = targetEquip._ItemTableInfo.StatusCode ==  ObjectStatusType.Weapon_AtkBasic;
		int strCode = isWeapon ? 920204101 : 920204103;
        
		data._txtMent.gameObject.SetActive(true);
		data._txtMent.Text = LocalizationUtil.GetMent(strCode);
		data._txtValue.gameObject.SetActive(true);
		data._txtValue.Text = isWeapon ? targetEquip._OffenseMin + " ~ " + targetEquip._OffenseMax : targetEquip._Defense.ToString();
		
		EvolveResult result = (EvolveBase)data as EvolveResult;
		if (result == null)
			return;

		//옵션개수 늘어날 때
		ItemTableInfo targetItem = _evolveItem[(int)eEVOLVE_SLOT.TARGET]._uiItem._item._ItemTableInfo;
		ItemTableInfo resultItem = result._uiItem._item._ItemTableInfo;
		
		int optionCount = (int)targetItem.OptionCount;
		int newOptionCount = (int)resultItem.OptionCount;

		// The new-option label shows only when the outcome has more options. Going from 2 to 3
		// shows it; 3 to 3 hides it.
		if (newOptionCount > optionCount)
		{
			result._txtNewOption.gameObject.SetActive(true);
		}
		else
		{
			result._txtNewOption.gameObject.SetActive(false);
		}

		//잠재력 업그레이드될 때
		ItemRank targetRank = targetItem.GetRank;
		ItemRank resultRank = resultItem.GetRank;

		// The passive-option label is hidden when either rank is missing.
		if (targetRank == null || resultRank == null)
		{
			result._txtPassiveOption.gameObject.SetActive(false);
			return;
		}
	}

	/// <summary>
	/// Writes "current/cost" for gold and for hero coin, with the current amount tinted red when
	/// short and green otherwise. Holding 800 gold against a cost of 1000 gives a red 800 followed
	/// by /1000.
	/// </summary>
	private void SetEvolveCostInfo(ItemBase targetItem)
	{
		// Returns quietly if the cost labels were not set up by SetChild.
		if (_evolveCost == null || _evolveCost.Length < (int)eEVOLVE_COST_TYPE.MAX)
			return;

		int costGold = targetItem._ItemTableInfo.GetEvolvePriceGold;
		int costHeroCoin = targetItem._ItemTableInfo.GetEvolvePriceHeroCoin;

		int curGold = CharacterManager.Instance._Hero._Info._Gold._Value;
		int curHeroCoin = CharacterManager.Instance._Hero._Info._HeroCoin._Value;

		Constants.FontReplace change;
		if (costGold > curGold)
		{
			change = new Constants.FontReplace("[#FF0000]" + curGold + "[DECOLOR]/" + costGold, "[#FFFFFF]");
		}
		else
		{
			change = new Constants.FontReplace("[#06FF00]" + curGold + "[DECOLOR]/" + costGold, "[#FFFFFF]");
		}
		_evolveCost[(int)eEVOLVE_COST_TYPE.GOLD].Text = change._NewText;

		if (costHeroCoin > curHeroCoin)
		{
			change = new Constants.FontReplace("[#FF0000]" + curHeroCoin + "[DECOLOR]/" + costHeroCoin, "[#FFFFFF]");
		}
		else
		{
			change = new Constants.FontReplace("[#06FF00]" + curHeroCoin + "[DECOLOR]/" + costHeroCoin, "[#FFFFFF]");
		}
		_evolveCost[(int)eEVOLVE_COST_TYPE.HERO_COIN].Text = change._NewText;
	}

	/// <summary>
	/// Localized name, plus " +N" only when the enchant level is above 0 (level 3 gives "Name +3"),
	/// coloured by item grade.
	/// </summary>
	public void SetEquipName(UIText target, EquipmentItem targetEquip)
	{
		System.Text.StringBuilder sbItemName = new System.Text.StringBuilder();
		sbItemName.Append(LocalizationUtil.GetName(targetEquip._ItemTableInfo.ItemNameCode));

		if (targetEquip._EnchantLevel > 0)
			sbItemName.Append(" +" + targetEquip._EnchantLevel);
		
		target.Text = sbItemName.ToString();
		target.SetColor(targetEquip._ItemTableInfo.GradeColor(true));
	}

	/// <summary>
	/// Hides the name labels and disables the evolve button. Item icons are left as they are;
	/// Refresh clears them separately.
	/// </summary>
	public void ClearTargetEquip()
	{
		SetEquipState(false);
		SetEvolveBtn();
	}

	/// <summary>
	/// Fills the five ingredient slots from the controller's resource list. The evolve button is
	/// enabled only if no slot reports a lack.
	/// </summary>
	public void SetIngredientEquips()
	{
		List<EvolotionResourceInfo> lstResource = ItemManager.Instance._EvolveEquipController._EvolutionResourceInfoList;

		bool lack = false;
		for (int i = 0; i < _ingredientCount; i++)
		{
			_btnIngredient[i].SetSlot(lstResource[i]._ItemCode, lstResource[i]._NeedCount);
			// lack can only turn true, so one short ingredient keeps the button disabled.
			if( _btnIngredient[i]._isLack )
				lack = _btnIngredient[i]._isLack;
		}

		//클릭한 재료 selected on (툴팁으로 인해 닫혀있던 selected on도 다시 되도록 수정)
		int idx = 0;
		// A negative remembered index falls back to slot 0.
		if(_selectMatarial > 0)
			idx = _selectMatarial;

		SelectMaterial(idx);

		SetEvolveBtn(!lack);
	}

	public void ClearIngredientSlots()
	{
		for (int i = 0; i < _ingredientCount; i++)
		{
			ClearIngredientSlot(i);
		}
	}

	public void ClearIngredientSlot(int index)
	{
		_btnIngredient[index].ClearSlot();
	}

	public void ClearAllSlots()
	{
		_btnToolTip.gameObject.SetActive(false);
		// Clears target and ingredient displays and hides the tooltip, which is the full reset for
		// TargetSelect.
		ClearTargetEquip();
		ClearIngredientSlots();
	}

	/// <summary>
	/// Calling with no argument disables the button.
	/// </summary>
	public void SetEvolveBtn(bool enable = false)
	{
		if (enable)
			_btnEvolve.controlIsEnabled = true;
		else
			_btnEvolve.controlIsEnabled = false;
	}

	/// <summary>
	/// Does nothing for codes of 0 or below. isSub decides which row is highlighted: false
	/// highlights every ingredient slot holding this code and clears the craft row, while true does
	/// the reverse. It then fills the tooltip name, type, icon and description from the code.
	/// </summary>
	public void SetIngredientToolTip(int itemCode, bool isSub = false)
	{
		if (itemCode > 0)
		{
			_toolTipItemCode = itemCode;
			_btnToolTip.gameObject.SetActive(true);

			if (!isSub)
			{
				for (int i = 0; i < _ingredientCount; i++)
					_btnIngredient[i]._imgSelect.gameObject.SetActive(_btnIngredient[i]._itemCode == itemCode);

				for (int i = 0; i < _btnCraftMaterial.Length; ++i)
					_btnCraftMaterial[i]._imgSelect.gameObject.SetActive(false);
			}
			else
			{
				for (int i = 0; i < _ingredientCount; i++)
					_btnIngredient[i]._imgSelect.gameObject.SetActive(false);

				for (int i = 0; i < _btnCraftMaterial.Length; ++i)
					_btnCraftMaterial[i]._imgSelect.gameObject.SetActive(_btnCraftMaterial[i]._itemCode == itemCode);

			}
			ItemTableInfo _targetInfo = new ItemTableInfo(itemCode);
			_txtToolTipItemName.SetText(_targetInfo.ItemNameCode);
			_txtToolTipItemName.SetColor(_targetInfo.GradeColor(true));
			_txtToolTipItemType.SetText(_targetInfo.ItemTypeCode);
			_uiItemTooltip.SetData(itemCode);
            _txtToolTipITemDescription.SetText(ItemTableInfo.GetItemInfo(_toolTipItemCode).DescriptionCode2);
		}
	}
	public void CloseIngredientToolTip()
	{
		_btnToolTip.gameObject.SetActive(false);
	}

	/// <summary>
	/// Responds to taps only. The checks run in order: evolvable target and hero present, then hero
	/// coin, then gold. If both currencies are short, only the hero coin popup appears. Each
	/// popup's callback opens the content where that currency can be earned or bought.
	/// </summary>
	protected void OnClickEvolve(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}

		UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);

		UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

		EquipmentItem targetEquip = ItemManager.Instance._EvolveEquipController._TargetEquip;

		if (targetEquip._ItemTableInfo.GetEvolveItemCode <= 0
			|| CharacterManager.Instance._Hero == null)
		{
			UISystemFadeOutPopUp.Warning(920846001);
			return;
		}

		if (ItemManager.Instance._EvolveEquipController._Price_HeroCoin > CharacterManager.Instance._Hero._Info._HeroCoin._Value)
		{
			UISystemPopUp.ShowNotEnoughHeroCoin(() =>
			{
				ContentsExcuteManager.Instance.TryExcuteContents(
					ContentsExcuteManager.ContentsType.Infinity	
				);
			});
			return;
		}
		
		if (ItemManager.Instance._EvolveEquipController._Price_Gold > CharacterManager.Instance._Hero._Info._Gold._Value)
		{
			UISystemPopUp.ShowNotEnoughGold(() =>
			{
                ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GoldShop);
			});
			return;
		}

		// Sends the evolution only after all three checks pass.
		ItemManager.Instance._EvolveEquipController.TryEvolution();
	}
	
	/// <summary>
	/// Opens the dungeon guide for the item currently in the tooltip, if one is set.
	/// </summary>
	protected void OnClickMoveDungeon(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);

		UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        if (_toolTipItemCode > 0)
        {
            UIMoveDungeon.Create(_toolTipItemCode, 920206001);
        }
	}

	/// <summary>
	/// Lets other code advance the step of the open window. It does nothing when the window is not
	/// open.
	/// </summary>
	static public void CallSetStep(EvolveStep step)
	{
		if (UIControlManager.Instance.IsExistUIContainer(UIEquipEvolve.GetDefaultName()))
		{
			UIEquipEvolve wnd = UIControlManager.Instance.GetUIContainerBase(UIEquipEvolve.GetDefaultName()) as UIEquipEvolve;
			if (wnd != null)
				wnd.SetStep(step);
		}
	}
	
	/// <summary>
	/// _curStep is assigned before dispatch, so IngredientSelect's forward to IngredientSet leaves
	/// _curStep at IngredientSet.
	/// </summary>
	public void SetStep(EvolveStep step)
	{
		_curStep = step;

		switch (_curStep)
		{
			case EvolveStep.TargetSelect:
				ClearAllSlots();
				break;
			case EvolveStep.TargetSet:
				SetTargetEquip();
				_uiBag.SetEvolveSelectTxt();
				break;
			case EvolveStep.IngredientSelect:
				SetStep(EvolveStep.IngredientSet);
				break;
			case EvolveStep.IngredientSet:
				SetIngredientEquips();
				break;
			case EvolveStep.Evolve:
				break;
		}
	}

	/// <summary>
	/// Refreshes the bag, then stops if the controller cannot reset its target. A target without an
	/// evolve code sends the window back to selection and blanks the item icons; otherwise the
	/// target and ingredients are redrawn.
	/// </summary>
	public override void Refresh()
	{
		_uiBag.Refresh();

		if (!ItemManager.Instance._EvolveEquipController.ResetTargetEquip())
			return;

		if (ItemManager.Instance._EvolveEquipController._TargetEquip._ItemTableInfo.GetEvolveItemCode <= 0)
		{
			SetStep(EvolveStep.TargetSelect);
			CloseIngredientToolTip();

			EquipmentItem[] targetEquip = new[] { ItemManager.Instance._EvolveEquipController._TargetEquip, ItemManager.Instance._EvolveEquipController._OutcomeEquip };

			for (int i = 0; i < (int)eEVOLVE_SLOT.MAX; i++)
			{
				if (targetEquip[i] == null)
					continue;

				// Blanks only the slots whose controller equipment is present.
				_evolveItem[i]._uiItem.SetData(null);
			}
		}
		else
		{
			SetStep(EvolveStep.TargetSet);
			SetStep(EvolveStep.IngredientSelect);
		}
	}

	/// <summary>
	/// _isInit starts true, so the first enable skips Refresh, while Setup populates the window.
	/// Every later enable refreshes.
	/// </summary>
	private void OnEnable()
	{
		if ( _isInit == false )
		{
			Refresh();
		}
		_isInit = false;
	}

	/// <summary>
	/// Bound to one ingredient slot index. A press selects that slot's material.
	/// </summary>
	private class CmdEquipEvolveSelectMat : CommandPattern
	{
		private UIEquipEvolve _wnd;
		private int _index;

		public CmdEquipEvolveSelectMat(UIEquipEvolve wnd, int idx)
		{
			_wnd = wnd;
			_index = idx;
		}

		public override void execute()
		{
			if (_wnd != null)
				_wnd.SelectMaterial(_index);
		}
	}

	/// <summary>
	/// Clears the drill-down stack and remembers the index even when it is out of range or the slot
	/// is empty. Only a valid, filled slot opens the tooltip and switches the sub-material panel.
	/// </summary>
	public void SelectMaterial(int idx)
	{
		_listMat.Clear();
		_selectMatarial = idx;
		if (idx < 0 || idx >= _btnIngredient.Length)
			return;

		if (_btnIngredient[idx]._itemCode <= 0)
			return;

        
        SetIngredientToolTip(_btnIngredient[idx]._itemCode);
        
		ChangeSubMaterial(_btnIngredient[idx].GetItem()._ItemTableInfo);
	}

	/// <summary>
	/// A craftable sub-material pushes the current tooltip item onto _listMat so Back can return to
	/// it, then shows its own materials. A non-craftable one opens the dungeon guide. Either way
	/// the tooltip then shows the sub-material with the craft row highlighted.
	/// </summary>
	public void SelectSubMaterial(int idx)
	{
		if (idx < 0 || idx >= _btnCraftMaterial.Length)
			return;

		ItemBase item = _btnCraftMaterial[idx].GetItem();
		if( item == null)
			return;

		//제작 가능한지 체크 아이템에 정보가 있으면 제작 가능한 아이템 (제작 버튼 이나 이동버튼 노출)
		if (item._ItemTableInfo.CraftMaterialItemCount > 0)
		{
			SetCreateAndMoveDungeonTxt(true);

			if (_uiItemTooltip != null && _uiItemTooltip._item != null)
			{
				// The push happens before SetIngredientToolTip below replaces the tooltip item, so
				// the parent code is what gets stored.
				_listMat.Add(_uiItemTooltip._item._ItemCode);
			}

			if (_listMat.Count > 0)
			{
				SetCreateBtnPos(false);
			}
			else
			{
				SetCreateBtnPos(true);
			}

			//서브재료에 재료가 있으면 붙여줌
			ChangeSubMaterial(item._ItemTableInfo);
		}
		else		
		{
			SetCreateBtnPos(true);
			UIMoveDungeon.Create(item._ItemCode, 920206001);
		}

		SetIngredientToolTip(item._ItemCode, true);
	}

	/// <summary>
	/// A craftable item shows the create group and fills its material slots, with the back button
	/// shown only when the stack holds a parent. A non-craftable item with a valid code shows the
	/// move-dungeon group instead. A code of 0 leaves both groups as they are.
	/// </summary>
	public void ChangeSubMaterial(ItemTableInfo itemInfo)
	{
		int iMatCount = itemInfo.CraftMaterialItemCount;
		if (iMatCount > 0)
		{
			SetCreateAndMoveDungeonTxt(true);
			_groupCreate.gameObject.SetActive(true);
			_groupMoveDungeon.gameObject.SetActive(false);

			SetSubMaterial(itemInfo, iMatCount);

			if (_listMat.Count > 0)
			{
				SetCreateBtnPos(false);
			}
			else
			{
				SetCreateBtnPos(true);
			}
		}
		else if (itemInfo._ItemCode > 0)
		{
			SetCreateAndMoveDungeonTxt(true);
			_groupCreate.gameObject.SetActive(false);
			_groupMoveDungeon.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// The table's craft materials are numbered from 1, so slot i reads entry i+1. Slots past count
	/// are cleared, and the create button is enabled only when no filled slot lacks.
	/// </summary>
	private void SetSubMaterial(ItemTableInfo item, int count)
	{
		int iMatCode = 0;
		int iMatCount = 0;
		bool lack = false;
		for (int i = 0; i < CRAFT_MATERIAL_MAX; ++i)
		{
			if (i < count)
			{
				item.GetCraftMaterialItemCode(i + 1, out iMatCode, out iMatCount);
				_btnCraftMaterial[i].SetSlot(iMatCode, iMatCount);

				_btnCraftMaterial[i]._imgSelect.gameObject.SetActive(false);
				
				if( _btnCraftMaterial[i]._isLack )
					lack = _btnCraftMaterial[i]._isLack;
			}
			else
			{
				_btnCraftMaterial[i].ClearSlot();
			}
		}

		_btnCreateAndMoveDungeon.controlIsEnabled = (lack == false);
	}

	/// <summary>
	/// Asks the server to craft the tooltip item. On success it rebuilds the ingredients, which
	/// also re-selects the remembered ingredient and empties the drill-down stack, and then shows a
	/// confirmation.
	/// </summary>
	private void CreateAndMove(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);

		if (_uiItemTooltip == null || _uiItemTooltip._item==null)
			return;

		ProtocolManager.Instance.itemProtocol.RequestEvolveMaterialCreate(_uiItemTooltip._item._ItemCode, (bool res) =>
			{

				if( res == false)
					return;

				//재료 갱신
				SetIngredientEquips();

				UISystemFadeOutPopUp.Confirm(920853009);
			});
	}

	/// <summary>
	/// Pops the most recent parent and redisplays it. After A to B to C the stack is [A, B]. Back
	/// shows B with stack [A], and back again shows A with an empty stack, which centres the create
	/// button and hides back.
	/// </summary>
	private void Back(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);

		if (_listMat.Count <= 0)
			return;

		int iItemCode = _listMat[_listMat.Count - 1];

		_listMat.RemoveAt(_listMat.Count - 1);

		ItemTableInfo info = new ItemTableInfo(iItemCode);

		SetIngredientToolTip(iItemCode, true);
		ChangeSubMaterial(info);
	}

	/// <summary>
	/// Index 1 (x 26) centres the create button with back hidden. Index 0 (x 109) moves it right so
	/// the visible back button fits beside it.
	/// </summary>
	private void SetCreateBtnPos(bool bCenter)
	{
		Vector3[] vecPos = new [] { new Vector3(109, -104, -10), new Vector3(26, -104, -10) };

		_btnCreateAndMoveDungeon.transform.localPosition = vecPos[bCenter ? 1 : 0];
		_btnBack.gameObject.SetActive(!bCenter);

	}

	private void SetCreateAndMoveDungeonTxt(bool bCreate)
	{
		_txtCreateAndMoveDungeon.Text = LocalizationUtil.GetMent(bCreate ? 920278705 : 920204314);
	}

	/// <summary>
	/// Bag selection callback. Only composable items that have an evolve code become the target;
	/// the two other cases each show their own warning.
	/// </summary>
	private void CmdSelectedItem(ItemBase item)
	{
		if (item == null)
			return;

		if (item._ItemTableInfo.ComposeAble == true)
		{
			if (item._ItemTableInfo.GetEvolveItemCode > 0)
			{
				SetTargetEquipSerial(item._ItemSerialCode);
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
	}

    // 제작
    private class CmdEquipEvolveCraftItemSelect : CommandPattern
    {
        private UIEquipEvolve _wnd;
        private int _index;

        public CmdEquipEvolveCraftItemSelect(UIEquipEvolve wnd, int idx)
        {
            _wnd = wnd;
            _index = idx;
        }

        /// <summary>
        /// Selects the bound craft slot's sub-material.
        /// </summary>
        public override void execute()
        {
            if (_wnd != null)
                _wnd.SelectSubMaterial(_index);
        }
    }

    //제작 가능한 서브 재료수
    private readonly int CRAFT_MATERIAL_MAX = 3;

    private Transform _groupCreate;
    private Transform _groupMoveDungeon;
    private UIBtnEquipEvolve[] _btnCraftMaterial;
    private UIButton _btnBack;
    private UIButton _btnCreateAndMoveDungeon;
    private UIText _txtCreateAndMoveDungeon;

    /// <summary>
    /// Stack of parent item codes for the sub-material drill-down, with the newest last.
    /// SelectMaterial empties it, SelectSubMaterial pushes and Back pops.
    /// </summary>
    private List<int> _listMat = new List<int>();

    /// <summary>
    /// Lets OnEnable skip its first call.
    /// </summary>
    private bool _isInit = true;
}
