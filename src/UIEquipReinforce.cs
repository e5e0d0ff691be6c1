using UnityEngine;
using System.Text;

/// <summary>
/// Equipment reinforcement window. It walks through ReinforceStep stages: choose a target item,
/// choose an ingredient, then reinforce. The target, ingredient, outcome, price and protect state
/// it shows are all read from the ItemManager reinforce controller, and this class copies that
/// state into its widgets and the bag.
/// </summary>
public class UIEquipReinforce : UIContainerBase
{
	/// <summary>
	/// Stage of the flow. SetStep branches on it, and ClearIngredientSlot and SetProtectState read
	/// it to pick which hints and protect widgets are visible. SetStep has no work for Reinforce or
	/// None.
	/// </summary>
	public enum ReinforceStep
	{
		None,
		TargetSelect,
		TargetSet,
		IngredientSelect,
		IngredientSet,
		Reinforce,
	}

	protected int _evolveCount = 3;

	protected BTButton _btnOutBg;
	protected UIButton _btnReinforce;
	protected SpriteText _txtReinforce;
	protected SpriteText _txtPrice;
	protected PackedSprite _imgPrice;

	protected BTButton _btnResultBg;
	protected SpriteText _txtResultNeed;
	protected SpriteText _txtResultStatus;
	protected SpriteText _txtResultStatusValue;
	protected PackedSprite _imgStatusState;
	protected UIButton _btnResultItem;
	/// <summary>
	/// Created on the first SetTargetEquip call with a target and reused after that;
	/// ClearTargetSlot only clears it.
	/// </summary>
	private UIItem _uiResultItem;
	protected PackedSprite _imgResultState;
	protected SpriteText _txtResultComposeLv;
	protected SpriteText _txtResultComposeLvValue;
	protected PackedSprite _imgResultNameBg;
	protected SpriteText _txtResultName;

	protected BTButton _btnTargetBg;
	protected PackedSprite _imgTargetNameBg;
	protected SpriteText _txtTargetName;
	protected SpriteText _txtTargetNeed;
	protected PackedSprite _imgIngredientsBg;

	protected UIButton _btnIngredient;
	protected PackedSprite _imgIngredientGrade;
	protected SimpleSprite _imgIngredientItem;
	protected PackedSprite _imgIngredientState;
	protected SpriteText _txtIngredientName;
	protected SpriteText _txtIngredientExplain;
	protected SpriteText _txtIngredientNeed;
	protected SpriteText _txtIngredientTip;

	protected Transform _slotTargetItem;
	/// <summary>
	/// Created lazily in SetTargetEquip; pressing it runs CmdEquipReinforceTargetItemSelect, which
	/// asks before releasing the target.
	/// </summary>
	private UIItem _uiTargetItem;
	protected PackedSprite _imgTargetSelect;
	protected PackedSprite _imgPlus;
	protected SpriteText _txtTargetComposeLv;
	protected SpriteText _txtTargetComposeLvValue;
	protected SpriteText _txtTargetStatus;
	protected SpriteText _txtTargetStatusValue;
	protected PackedSprite _imgOutput;
	/// <summary>
	/// Null until the first DisplayArrowEffect(true) or CreateArrowEffect call.
	/// </summary>
	protected UIParticleController _particleArrow;

	protected PackedSprite _imgProtectBg;

	protected UIButton _btnProtectIn;
	protected PackedSprite _imgProtectIn;
	protected SpriteText _txtProtectIn;

	protected UIButton _btnProtectOut;
	protected PackedSprite _imgProtectGrade;
	protected SimpleSprite _imgProtectItem;
	protected SpriteText _txtProtectItemCount;
	protected SpriteText _txtProtectOut;

	protected SpriteText _txtProtect;

	protected UICommonBase _commonTitle;

	/// <summary>
	/// An empty string means no target is selected. ClearTargetSlot resets it, and
	/// ShowMaterialSelect, SelectTargetItem and ClearIngredientSlot branch on it.
	/// </summary>
	public string _targetSerialCode;
	/// <summary>
	/// Copied from the ingredient's item sequence in SetIngredientSlot and reset to 0 by
	/// ClearIngredientSlot.
	/// </summary>
	public int _ingredientSeq;
	/// <summary>
	/// SetStep, Refresh and SetIngredientSlot call into this without a null check, so it has to be
	/// set by the time they run.
	/// </summary>
	public UIBag _uiBag;

	/// <summary>
	/// When this is false and a serial is given, Setup goes straight to ingredient selection
	/// instead of target selection.
	/// </summary>
	public bool _isBlackSmith;
	public ReinforceStep _curStep;

	public static string GetDefaultName()
	{
		return "UIEquipReinforce";
	}

	/// <summary>
	/// Setup runs and opens the window before this returns. Setup compares the serial with
	/// string.Empty, so pass string.Empty, not null, for no preselected target.
	/// </summary>
	public static UIEquipReinforce Create(string targetItemSerial, bool isBlackSmith = true)
	{
		UIEquipReinforce instance = UIEquipReinforce.Create<UIEquipReinforce>(GetDefaultName(), 351111);
		instance.Setup(targetItemSerial, isBlackSmith);
		return instance;
	}

	/// <summary>
	/// Sets the base back-input flag; OnInputBack then closes the window.
	/// </summary>
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		this.Close();
	}

	protected override void _Awake()
	{
		BackStepUI();
	}

	/// <summary>
	/// Each lookup searches under the transform of the widget found before it, so renaming or
	/// moving a child in the prefab breaks every lookup below it. Only the reinforce and ingredient
	/// buttons get input delegates here; the protect buttons are only located.
	/// </summary>
	protected override void SetChild()
	{
		base.SetChild();

		_btnOutBg = FindChildComponent<BTButton>(transform, "_btnOutBg");
		_btnReinforce = AddInputDelegate<UIButton>(_btnOutBg.transform, "_btnReinforce", OnClickReinforce);
		_txtReinforce = FindChildComponent<SpriteText>(_btnReinforce.transform, "_txtReinforce");
		_txtPrice = FindChildComponent<SpriteText>(_btnReinforce.transform, "_txtPrice");
		_imgPrice = FindChildComponent<PackedSprite>(_txtPrice.transform, "_imgPrice");

		_btnResultBg = FindChildComponent<BTButton>(_btnOutBg.transform, "_btnResultBg");
		_txtResultNeed = FindChildComponent<SpriteText>(_btnResultBg.transform, "_txtResultNeed");
		_txtResultStatus = FindChildComponent<SpriteText>(_btnResultBg.transform, "_txtResultStatus");
		_txtResultStatusValue = FindChildComponent<SpriteText>(_txtResultStatus.transform, "_txtResultStatusValue");
		_imgStatusState = FindChildComponent<PackedSprite>(_txtResultStatusValue.transform, "_imgStatusState");
		_btnResultItem = FindChildComponent<UIButton>(_btnResultBg.transform, "_btnResultItem");
		_txtResultComposeLv = FindChildComponent<SpriteText>(_btnResultBg.transform, "_txtResultComposeLv");
		_txtResultComposeLvValue = FindChildComponent<SpriteText>(_txtResultComposeLv.transform, "_txtResultComposeLvValue");
		_imgResultNameBg = FindChildComponent<PackedSprite>(_btnResultBg.transform, "_imgResultNameBg");
		_txtResultName = FindChildComponent<SpriteText>(_imgResultNameBg.transform, "_txtResultName");

		_btnTargetBg = FindChildComponent<BTButton>(_btnOutBg.transform, "_btnTargetBg");
		_imgTargetNameBg = FindChildComponent<PackedSprite>(_btnTargetBg.transform, "_imgTargetNameBg");
		_txtTargetName = FindChildComponent<SpriteText>(_imgTargetNameBg.transform, "_txtTargetName");
		_txtTargetNeed = FindChildComponent<SpriteText>(_btnTargetBg.transform, "_txtTargetNeed");
		_imgIngredientsBg = FindChildComponent<PackedSprite>(_btnTargetBg.transform, "_imgIngredientsBg");

		_btnIngredient = AddInputDelegate<UIButton>(_imgIngredientsBg.transform, "_btnIngredient", OnClickIngredient);
		_imgIngredientGrade = FindChildComponent<PackedSprite>(_btnIngredient.transform, "_imgIngredientGrade");
		_imgIngredientItem = FindChildComponent<SimpleSprite>(_imgIngredientGrade.transform, "_imgIngredientItem");
		_imgIngredientState = FindChildComponent<PackedSprite>(_btnIngredient.transform, "_imgIngredientState");
		_txtIngredientName = FindChildComponent<SpriteText>(_btnIngredient.transform, "_txtIngredientName");
		_txtIngredientExplain = FindChildComponent<SpriteText>(_btnIngredient.transform,
			"_txtIngredientExplain");
		_txtIngredientNeed = FindChildComponent<SpriteText>(_imgIngredientsBg.transform, "_txtIngredientNeed");
		_txtIngredientTip = FindChildComponent<SpriteText>(_imgIngredientsBg.transform, "_txtIngredientTip");

		_slotTargetItem = FindChildComponent<Transform>(_btnTargetBg.transform, "_slotTargetItem");
		_imgTargetSelect = FindChildComponent<PackedSprite>(_slotTargetItem, "_imgTargetSelect");
		_imgPlus = FindChildComponent<PackedSprite>(_btnTargetBg.transform, "_imgPlus");
		_txtTargetComposeLv = FindChildComponent<SpriteText>(_btnTargetBg.transform, "_txtTargetComposeLv");
		_txtTargetComposeLvValue = FindChildComponent<SpriteText>(_txtTargetComposeLv.transform,
			"_txtTargetComposeLvValue");
		_txtTargetStatus = FindChildComponent<SpriteText>(_btnTargetBg.transform, "_txtTargetStatus");
		_txtTargetStatusValue = FindChildComponent<SpriteText>(_txtTargetStatus.transform, "_txtTargetStatusValue");
		_imgOutput = FindChildComponent<PackedSprite>(_btnOutBg.transform, "_imgOutput");

		_imgProtectBg = FindChildComponent<PackedSprite>(_btnTargetBg.transform, "_imgProtectBg");
		_btnProtectIn = FindChildComponent<UIButton>(_imgProtectBg.transform, "_btnProtectIn");
		_imgProtectIn = FindChildComponent<PackedSprite>(_btnProtectIn.transform, "_imgProtectIn");
		_txtProtectIn = FindChildComponent<SpriteText>(_btnProtectIn.transform, "_txtProtectIn");
		_btnProtectOut = FindChildComponent<UIButton>(_imgProtectBg.transform, "_btnProtectOut");
		_imgProtectGrade = FindChildComponent<PackedSprite>(_btnProtectOut.transform, "_imgProtectGrade");
		_txtProtectItemCount = FindChildComponent<SpriteText>(_imgProtectGrade.transform, "_txtProtectItemCount");
		_imgProtectItem = FindChildComponent<SimpleSprite>(_imgProtectGrade.transform, "_imgProtectItem");
		_txtProtectOut = FindChildComponent<SpriteText>(_btnProtectOut.transform, "_txtProtectOut");

		_txtProtect = FindChildComponent<SpriteText>(_imgProtectBg.transform, "_txtProtect");
	}

	/// <summary>
	/// Hides the arrow, registers the target with the controller when a serial is given, localizes
	/// the fixed labels, then picks the starting step.
	/// </summary>
	public void Setup(string targetItemSerial, bool isBlackSmith)
	{
		this.DisplayArrowEffect(false);
		_isBlackSmith = isBlackSmith;

		_targetSerialCode = targetItemSerial;

		// With isBlackSmith true and a serial, SetStep(TargetSelect) below runs ClearAllSlot,
		// which releases the target registered here.
		if (_targetSerialCode != string.Empty)
		{
			SingletonBase<ItemManager>.Instance._ReinforceEquipController.SetTargetEquip(_targetSerialCode);
		}

		_txtTargetNeed.Text = LocalizationUtil.GetMent(920244002);
		_txtIngredientNeed.Text = LocalizationUtil.GetMent(920244003);
		_txtIngredientTip.Text = LocalizationUtil.GetMent(920244010);
		_txtResultNeed.Text = LocalizationUtil.GetMent(920244004);

		_txtTargetComposeLv.Text = LocalizationUtil.GetMent(920204106);
		// Places the value text right after its label: label width plus 10 units. For example, a
		// label 80 units wide puts the value at x 90.
		_txtTargetComposeLvValue.transform.localPosition = new Vector3(_txtTargetComposeLv.TotalWidth + 10.0f, 0, -10.0f);

		_txtResultComposeLv.Text = LocalizationUtil.GetMent(920204106);
		_txtResultComposeLvValue.transform.localPosition = new Vector3(_txtResultComposeLv.TotalWidth + 10.0f, 0, -10.0f);

		_txtReinforce.Text = LocalizationUtil.GetMent(920244005);
		_txtProtectIn.Text = LocalizationUtil.GetMent(920244303);
		_txtProtectOut.Text = LocalizationUtil.GetMent(920244304);

		if (targetItemSerial != string.Empty && isBlackSmith == false)
		{
			_curStep = ReinforceStep.TargetSet;
		}
		else
		{
			_curStep = ReinforceStep.TargetSelect;
		}

		// Direct entry with a target: TargetSet fills the target and result panels first, then
		// IngredientSelect clears the ingredient slot and opens the material picker.
		if (targetItemSerial != string.Empty && isBlackSmith == false)
		{
			SetStep(ReinforceStep.TargetSet);
			SetStep(ReinforceStep.IngredientSelect);
		}
		else
		{
			SetStep(ReinforceStep.TargetSelect);
		}

		// Opened only after every widget and the step state are set up.
		Open();
	}

	/// <summary>
	/// Registers the new target with the controller and, if the character-state window is open,
	/// points its bag at the same item. It then runs TargetSet before IngredientSelect, so the
	/// panels show the new target before the picker opens.
	/// </summary>
	public void SetTargetEquipSeq(string itemSerial)
	{
		SingletonBase<ItemManager>.Instance._ReinforceEquipController.SetTargetEquip(itemSerial);

		_targetSerialCode = itemSerial;

		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICharacterState.GetDefaultName()))
		{
			UICharacterState characterState = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICharacterState.GetDefaultName()) as UICharacterState;
			if (characterState != null && characterState._uiBag != null)
			{
				characterState._uiBag.SetCurItem(_targetSerialCode);
			}
		}

		SetStep(ReinforceStep.TargetSet);

		SetStep(ReinforceStep.IngredientSelect);
	}

	/// <summary>
	/// Leaves the sprite unchanged when the sprite is null, the item code is 0 or less, or no image
	/// path key greater than 0 is found.
	/// </summary>
	public void SetItemImage(SimpleSprite target, int itemCode, int width, int height)
	{
		if (null != target && 0 < itemCode)
		{
			int eventImageKey = UIConstants.UIConst.GetItemImagePathKey(itemCode);
			if (0 < eventImageKey)
			{
				ChangeSimpleSprite(target, eventImageKey, width, height);
			}
		}
	}

	/// <summary>
	/// Does nothing when the controller has no target, so the "need target" hint stays visible.
	/// Otherwise it swaps the hints for the name, compose-level and status widgets and loads both
	/// item slots.
	/// </summary>
	public void SetTargetEquip()
	{
		EquipmentItem targetEquip = SingletonBase<ItemManager>.Instance._ReinforceEquipController._TargetEquip;
		if (targetEquip != null)
		{
			_txtTargetNeed.gameObject.SetActive(false);
			_imgTargetSelect.gameObject.SetActive(true);
			_txtTargetComposeLv.gameObject.SetActive(true);
			_txtTargetStatus.gameObject.SetActive(true);

			EquipmentItem outcomeItem = SingletonBase<ItemManager>.Instance._ReinforceEquipController._OutcomeEquip;
			_txtResultNeed.gameObject.SetActive(false);
			_txtResultComposeLv.gameObject.SetActive(true);
			_txtResultStatus.gameObject.SetActive(true);

			StringBuilder sb = new StringBuilder();
			// Name is the grade color tag plus the item name, with " +N" appended when the enchant
			// level is above 0; level 3 ends in " +3".
			sb.Append(UIConstants.UIConst.GetItemGradeColorTag(targetEquip._ItemTableInfo.GradeInt));
			sb.Append(targetEquip._ItemTableInfo.ItemName);
			if (targetEquip._EnchantLevel > 0)
			{
				sb.Append(" +");
				sb.Append(targetEquip._EnchantLevel);
			}
			_txtTargetName.Text = sb.ToString();
			sb.Length = 0;

			if (null == _uiTargetItem)
			{
				_uiTargetItem = UIItem.Create(_slotTargetItem, Vector2.zero, 1.0f);
				// Pressing the target slot later asks the player to confirm releasing the target.
				_uiTargetItem.SetCmdLBtnDown(new UIEquipReinforce.CmdEquipReinforceTargetItemSelect(this));
			}

			if (null == _uiResultItem)
			{
				_uiResultItem = UIItem.Create(_btnResultItem.transform, Vector2.zero, 1.0f);
			}

			_uiTargetItem.SetData(targetEquip);
			_uiResultItem.SetData(outcomeItem);

			// Fills in the status texts and the up/down indicator for the pair just loaded.
			SetStatus();
		}
	}

	/// <summary>
	/// Needs both the target and the outcome from the controller; if either is missing, every
	/// status text keeps its old value.
	/// </summary>
	public void SetStatus()
	{
		EquipmentItem outcomeEquip = SingletonBase<ItemManager>.Instance._ReinforceEquipController._OutcomeEquip;
		EquipmentItem targetEquip = SingletonBase<ItemManager>.Instance._ReinforceEquipController._TargetEquip;

		if (outcomeEquip != null && targetEquip != null)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(UIConstants.UIConst.GetItemGradeColorTag(outcomeEquip._ItemTableInfo.GradeInt));
			sb.Append(outcomeEquip._ItemTableInfo.ItemName);
			if (outcomeEquip._EnchantLevel > 0)
			{
				sb.Append(" +");
				sb.Append(outcomeEquip._EnchantLevel);
			}
			_txtResultName.Text = sb.ToString();
			sb.Length = 0;

			int targetMin = 0;
			int targetMax = 0;
			int targetDef = 0;

			int outcomeMin = 0;
			int outcomeMax = 0;
			int outcomeDef = 0;

			int statusCount = targetEquip.GetOptionCount();
			int option = 0;

			// The min/max text is rebuilt on each attack option with whatever the other bound
			// holds at that moment. Options [AtkMin 10, AtkMax 15] give "10 ~ 0" and then "10 ~
			// 15", so the final text is right only once both options are read.
			for (int i = 0; i < statusCount; ++i)
			{
				option = targetEquip.GetOptionCode(i);
				switch ((ObjectStatusType)option)
				{
					case ObjectStatusType.Weapon_AtkMin:
						_txtTargetStatus.Text = LocalizationUtil.GetMent(920204101);
						targetMin = (int)targetEquip.GetOptionValue(option);
						sb.Append(targetMin.ToString("N0"));
						sb.Append(" ~ ");
						sb.Append(targetMax.ToString("N0"));
						_txtTargetStatusValue.Text = sb.ToString();
						sb.Length = 0;
						break;
					case ObjectStatusType.Weapon_AtkMax:
						_txtTargetStatus.Text = LocalizationUtil.GetMent(920204101);
						targetMax = (int)targetEquip.GetOptionValue(option);
						sb.Append(targetMin.ToString("N0"));
						sb.Append(" ~ ");
						sb.Append(targetMax.ToString("N0"));
						_txtTargetStatusValue.Text = sb.ToString();
						sb.Length = 0;
						break;
					// Armor items show one defence number instead of a range.
					case ObjectStatusType.Armor_Def:
						_txtTargetStatus.Text = LocalizationUtil.GetMent(920204103);
						targetDef = (int)targetEquip.GetOptionValue(option);
						_txtTargetStatusValue.Text = targetDef.ToString("N0");
						break;
					default:
						break;
				}
			}
			// Shrinks long values, then places the value 10 units past the label, as Setup does
			// for the compose level.
			SetCharacterSize(_txtTargetStatusValue);
			_txtTargetStatusValue.transform.localPosition = new Vector3(_txtTargetStatus.TotalWidth + 10.0f, 0, -10.0f);

			// Same pass for the outcome item, written to the result-side widgets.
			statusCount = outcomeEquip.GetOptionCount();
			for (int i = 0; i < statusCount; ++i)
			{
				option = outcomeEquip.GetOptionCode(i);
				switch ((ObjectStatusType)option)
				{
					case ObjectStatusType.Weapon_AtkMin:
						_txtResultStatus.Text = LocalizationUtil.GetMent(920204101);
						outcomeMin = (int)outcomeEquip.GetOptionValue(option);
						sb.Append(outcomeMin.ToString("N0"));
						sb.Append(" ~ ");
						sb.Append(outcomeMax.ToString("N0"));
						_txtResultStatusValue.Text = sb.ToString();
						sb.Length = 0;
						break;
					case ObjectStatusType.Weapon_AtkMax:
						_txtResultStatus.Text = LocalizationUtil.GetMent(920204101);
						outcomeMax = (int)outcomeEquip.GetOptionValue(option);
						sb.Append(outcomeMin.ToString("N0"));
						sb.Append(" ~ ");
						sb.Append(outcomeMax.ToString("N0"));
						_txtResultStatusValue.Text = sb.ToString();
						sb.Length = 0;
						break;
					case ObjectStatusType.Armor_Def:
						_txtResultStatus.Text = LocalizationUtil.GetMent(920204103);
						outcomeDef = (int)outcomeEquip.GetOptionValue(option);
						_txtResultStatusValue.Text = outcomeDef.ToString("N0");
						break;
					default:
						break;
				}
			}
			SetCharacterSize(_txtResultStatusValue);
			_txtResultStatusValue.transform.localPosition = new Vector3(_txtResultStatus.TotalWidth + 10.0f, 0, -10.0f);

			int gap = 0;
			// Weapons compare the midpoints of their ranges with integer division: target 10~15
			// gives 12, outcome 14~20 gives 17, so gap is 5. Items with no attack values compare
			// defence instead.
			if (targetMin > 0 || targetMax > 0 || outcomeMin > 0 || outcomeMax > 0)
			{
				gap = ((outcomeMax + outcomeMin) / 2) - ((targetMax + targetMin) / 2);
			}
			else
			{
				gap = outcomeDef - targetDef;
			}

			// A positive gap shows the indicator 20 units past the value and colours the value
			// green; a zero or negative gap hides the indicator and colours it white.
			if (gap > 0)
			{
				_imgStatusState.gameObject.SetActive(true);
				_imgStatusState.transform.localPosition = new Vector3(_txtResultStatusValue.TotalWidth + 20.0f, 0, -10.0f);
				_txtResultStatusValue.SetColor(new Color(6.0f / 255.0f, 1.0f, 0.0f, 1));
			}
			else
			{
				_imgStatusState.gameObject.SetActive(false);
				_txtResultStatusValue.SetColor(new Color(1.0f, 1.0f, 1.0f, 1));
			}
		}
	}

	/// <summary>
	/// Counts the characters of the stored text: "12,345 ~ 67,890" has 15, so it gets size 20;
	/// "1,234" gets 24.
	/// </summary>
	public void SetCharacterSize(SpriteText target)
	{
		if (target.Text.Length > 13)
		{
			target.SetCharacterSize(20);
		}
		else
		{
			target.SetCharacterSize(24);
		}
	}

	/// <summary>
	/// The target is cleared first, so ClearIngredientSlot then sees an empty serial and plays the
	/// no-target state frame "1".
	/// </summary>
	public void ClearAllSlot()
	{
		ClearTargetSlot();
		ClearIngredientSlot();
	}

	/// <summary>
	/// Releases the controller's target and restores both "need" hints. The UIItem slots are kept
	/// and emptied, and the target slot is switched back to its slot look.
	/// </summary>
	public void ClearTargetSlot()
	{
		_targetSerialCode = string.Empty;
		SingletonBase<ItemManager>.Instance._ReinforceEquipController.ReleaseTargetEquip();

		_txtTargetName.Text = string.Empty;
		_imgTargetSelect.gameObject.SetActive(false);
		_txtTargetComposeLv.gameObject.SetActive(false);
		_txtTargetStatus.gameObject.SetActive(false);
		_txtTargetNeed.gameObject.SetActive(true);

		_txtResultName.Text = string.Empty;
		_txtResultComposeLv.gameObject.SetActive(false);
		_txtResultStatus.gameObject.SetActive(false);
		_txtResultNeed.gameObject.SetActive(true);

		if (null != _uiTargetItem)
		{
			_uiTargetItem.Clear();
			_uiTargetItem.SetSlot(true);
		}

		if (null != _uiResultItem)
		{
			_uiResultItem.Clear();
		}
	}

	/// <summary>
	/// Reads the ingredient from the controller. If there is none, it falls back to
	/// IngredientSelect, which reopens the material picker.
	/// </summary>
	public void SetIngredientSlot()
	{
		ItemBase ingredient = SingletonBase<ItemManager>.Instance._ReinforceEquipController._IngredientItem;

		if (ingredient != null)
		{
			_ingredientSeq = ingredient._ItemSequence;

			_txtIngredientName.gameObject.SetActive(true);
			_txtIngredientExplain.gameObject.SetActive(true);
			_txtIngredientTip.gameObject.SetActive(false);
			_txtIngredientNeed.gameObject.SetActive(false);

			_imgIngredientGrade.gameObject.SetActive(true);
			_imgIngredientGrade.PlayAnim(ingredient._ItemTableInfo.GradeInt.ToString());

			StringBuilder sb = new StringBuilder();
			sb.Append(UIConstants.UIConst.GetItemGradeColorTag(ingredient._ItemTableInfo.GradeInt));
			sb.Append(ingredient._ItemTableInfo.ItemName);
			// An amount above 1 adds a white " X<amount>", so 5 items end in " X5".
			if (ingredient._Amount > 1)
			{
				sb.Append("[#FFFFFF]");
				sb.Append(" X");
				sb.Append(ingredient._Amount);
			}
			_txtIngredientName.Text = sb.ToString();
			sb.Length = 0;

			// The explanation text id is offset by the last two digits of the item code: code
			// 12345 gives 920244101 + 45 = 920244146.
			_txtIngredientExplain.Text = LocalizationUtil.GetMent(920244101 + ingredient._ItemCode % 100);

			SetItemImage(_imgIngredientItem, ingredient._ItemCode, 56, 56);
			// The status texts are redrawn because the outcome the controller reports can change
			// with the ingredient.
			SetStatus();

			// Frames "0" and "1" come from ClearIngredientSlot; "2" is played only when an
			// ingredient is present.
			_imgIngredientState.PlayAnim("2");
			_uiBag.SetItemToolTip(ingredient);

			// Turns on the reinforce button, showing the price and the arrow effect.
			SetReinforceBtn(true);
		}
		else
		{
			SetStep(ReinforceStep.IngredientSelect);
		}
	}

	/// <summary>
	/// Releases the controller's ingredient. The hint shown then depends on _curStep, so SetStep
	/// must set the step before calling this. Before ingredient selection the "need" text shows,
	/// during it the tip shows, and in IngredientSet both stay hidden. Reinforce and None leave
	/// them as they are.
	/// </summary>
	public void ClearIngredientSlot()
	{
		SingletonBase<ItemManager>.Instance._ReinforceEquipController.ReleaseIngredientItem();
		_ingredientSeq = 0;
		switch (_curStep)
		{
			case ReinforceStep.TargetSelect:
			case ReinforceStep.TargetSet:
				_txtIngredientNeed.gameObject.SetActive(true);
				_txtIngredientTip.gameObject.SetActive(false);
				break;
			case ReinforceStep.IngredientSelect:
				_txtIngredientNeed.gameObject.SetActive(false);
				_txtIngredientTip.gameObject.SetActive(true);
				break;
			case ReinforceStep.IngredientSet:
				_txtIngredientNeed.gameObject.SetActive(false);
				_txtIngredientTip.gameObject.SetActive(false);
				break;
			default:
				break;
		}

		if (_targetSerialCode != string.Empty)
		{
			_imgIngredientState.PlayAnim("0");
		}
		else
		{
			_imgIngredientState.PlayAnim("1");
		}

		_imgIngredientGrade.gameObject.SetActive(false);
		_txtIngredientName.gameObject.SetActive(false);
		_txtIngredientExplain.gameObject.SetActive(false);
	}

	/// <summary>
	/// With enable true, it shows the arrow, enables the control, moves the label to x -125
	/// anchored left, and shows the controller's price. The coin icon sits at -(25 + price width);
	/// a 60-wide price puts it at x -85. With enable false, it centres the label and hides the
	/// price.
	/// </summary>
	public void SetReinforceBtn(bool enable = false)
	{
		this.DisplayArrowEffect(enable);

		if (enable == true)
		{
			_btnReinforce.controlIsEnabled = true;

			_txtReinforce.SetAnchor(SpriteText.Anchor_Pos.Left_Bottom);
			_txtReinforce.transform.localPosition = new Vector3(-125.0f, 0, -10.0f);
			_txtPrice.gameObject.SetActive(true);
			_imgPrice.gameObject.SetActive(true);

			_txtPrice.Text = SingletonBase<ItemManager>.Instance._ReinforceEquipController._Price.ToString("N0");
			_imgPrice.transform.localPosition = new Vector3(-(25.0f + _txtPrice.TotalWidth), 0, -10.0f);
		}
		else
		{
			_btnReinforce.controlIsEnabled = false;

			_txtReinforce.SetAnchor(SpriteText.Anchor_Pos.Middle_Bottom);
			_txtReinforce.transform.localPosition = new Vector3(0, 0, -10.0f);
			_txtPrice.gameObject.SetActive(false);
			_imgPrice.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Needs a target; without one it only shows a warning popup. If there is no ingredient, or
	/// isDirect is set, it closes any open material picker and opens a fresh one, passing whether
	/// the target is a weapon. If an ingredient is set and isDirect is false, it jumps to
	/// IngredientSet instead.
	/// </summary>
	public void ShowMaterialSelect(bool isDirect = false)
	{
		if (_targetSerialCode != string.Empty)
		{
			if (SingletonBase<ItemManager>.Instance._ReinforceEquipController._IngredientItem == null || isDirect == true)
			{
				if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIMaterialSelect.GetDefaultName()))
				{
					SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIMaterialSelect.GetDefaultName());
				}

				UIMaterialSelect.Create(SingletonBase<ItemManager>.Instance.IsWeapon(_targetSerialCode));
			}
			else
			{
				SetStep(ReinforceStep.IngredientSet);
			}
		}
		else
		{
			UISystemFadeOutPopUp.Warning(920855003);
		}
	}

	#region Callback Input
	protected void OnClickReinforce(ref POINTER_INFO ptr)
	{
	}

	/// <summary>
	/// Acts only on taps. It passes isDirect true, so the picker opens even when an ingredient is
	/// already set.
	/// </summary>
	protected void OnClickIngredient(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

			ShowMaterialSelect(true);
		}
	}
	#endregion

	#region Interface Command
	/// <summary>
	/// Command attached to the target slot; execute forwards to SelectTargetItem while the window
	/// reference is non-null.
	/// </summary>
	private class CmdEquipReinforceTargetItemSelect : CommandPattern
	{
		private UIEquipReinforce _wnd;

		public CmdEquipReinforceTargetItemSelect(UIEquipReinforce wnd)
		{
			_wnd = wnd;
		}

		public override void execute()
		{
			if (_wnd != null)
			{
				_wnd.SelectTargetItem();
			}
		}
	}
	#endregion

	/// <summary>
	/// Has no effect without a target. On confirm, the static CallSetStep finds the window by name,
	/// so nothing happens if it was closed while the popup was open.
	/// </summary>
	public void SelectTargetItem()
	{
		if (_targetSerialCode != string.Empty)
		{
			UISystemPopUp.Show(new SystemPopupInfo(920844001,
				delegate()
				{
					CallSetStep(ReinforceStep.TargetSelect);
				}
			));
		}
	}

	/// <summary>
	/// Static entry point for other windows; does nothing when this window is not open.
	/// </summary>
	public static void CallSetStep(ReinforceStep step)
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIEquipReinforce.GetDefaultName()))
		{
			UIEquipReinforce wnd = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIEquipReinforce.GetDefaultName()) as UIEquipReinforce;
			if (wnd != null)
			{
				wnd.SetStep(step);
			}
		}
	}

	/// <summary>
	/// _curStep is set before the switch because ClearIngredientSlot and SetProtectState read it.
	/// Every handled step ends with SetProtectState.
	/// </summary>
	public void SetStep(ReinforceStep step)
	{
		_curStep = step;

		switch (_curStep)
		{
			case ReinforceStep.TargetSelect:
				{
					// Clears both slots and disables the button, then shows the equipment tab for
					// picking a target.
					ClearAllSlot();
					SetReinforceBtn(false);

					_uiBag.ChangeTab(InventoryCategory.Equip, false);
					_uiBag.Refresh();

					SetProtectState();
				}
				break;
			case ReinforceStep.TargetSet:
				{
					SetReinforceBtn(false);
					// Fills the target panel before the ingredient slot is cleared. The caller has
					// already set _targetSerialCode, so the ingredient state frame shows a target
					// is present.
					SetTargetEquip();

					ClearIngredientSlot();

					_uiBag.ChangeTab(InventoryCategory.Equip, false);
					_uiBag.Refresh();

					SetProtectState();
				}
				break;
			case ReinforceStep.IngredientSelect:
				{
					// Shows the normal tab for materials; ShowMaterialSelect then opens the
					// picker, since the ingredient was just released.
					ClearIngredientSlot();

					_uiBag.ChangeTab(InventoryCategory.Normal, false);
					_uiBag.Refresh();

					ShowMaterialSelect();

					SetProtectState();
				}
				break;
			case ReinforceStep.IngredientSet:
				{
					_uiBag.Refresh();
					// If the controller has no ingredient, SetIngredientSlot calls back into
					// IngredientSelect.
					SetIngredientSlot();

					SetProtectState();
				}
				break;
			case ReinforceStep.Reinforce:
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Closes the common title when there is one, then destroys this container by its name.
	/// </summary>
	protected override void CloseProccess()
	{
		if (_commonTitle != null)
			_commonTitle.Close();

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	/// <summary>
	/// When the controller's ResetTargetEquip returns true, the ingredient is reset too, and the
	/// target and ingredient panels are redrawn. The bag is refreshed either way.
	/// </summary>
	public override void Refresh()
	{
		if (SingletonBase<ItemManager>.Instance._ReinforceEquipController.ResetTargetEquip())
		{
			SingletonBase<ItemManager>.Instance._ReinforceEquipController.ResetIngredientItem();
			SetTargetEquip();
			SetStep(ReinforceStep.IngredientSet);

		}
		_uiBag.Refresh();
	}

	/// <summary>
	/// Static entry point; does nothing when the window is not open.
	/// </summary>
	public static void CallDisplayArrowEffect(bool isShow)
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIEquipReinforce.GetDefaultName()))
		{
			UIEquipReinforce wnd = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIEquipReinforce.GetDefaultName()) as UIEquipReinforce;
			if (wnd != null)
			{
				wnd.DisplayArrowEffect(isShow);
			}
		}
	}

	/// <summary>
	/// Showing creates the effect on first use and replays it every time; hiding only deactivates
	/// it, so it is reused.
	/// </summary>
	public void DisplayArrowEffect(bool isShow)
	{
		if (isShow == true)
		{
			if (_particleArrow == null)
			{
				CreateArrowEffect();
			}
			_particleArrow.gameObject.SetActive(true);
			_particleArrow.Play();
		}
		else
		{
			if (_particleArrow != null)
				_particleArrow.gameObject.SetActive(false);
		}

	}

	/// <summary>
	/// The effect is parented to the output image and recorded in _UnloadPathKeyParticle under the
	/// same path key it was created with.
	/// </summary>
	public void CreateArrowEffect()
	{
		if (_particleArrow == null)
		{
			_particleArrow = UIContainerRoot.CreateChild<UIParticleController>(_imgOutput.transform,
				567724, "UIEquipReinforceEffectArrow", new Vector3(0, 0, -10));
			if (_particleArrow != null)
			{
				_UnloadPathKeyParticle.Add(_particleArrow, 567724);
			}
			_particleArrow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}
	}

	/// <summary>
	/// Static entry point; does nothing when the window is not open.
	/// </summary>
	public static void CallSetProtectState()
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIEquipReinforce.GetDefaultName()))
		{
			UIEquipReinforce wnd = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIEquipReinforce.GetDefaultName()) as UIEquipReinforce;
			if (wnd != null)
			{
				wnd.SetProtectState();
			}
		}
	}

	/// <summary>
	/// In TargetSelect, both protect buttons are hidden and the message shows at size 32. Reinforce
	/// and None leave the widgets unchanged.
	/// </summary>
	public void SetProtectState()
	{
		switch (_curStep)
		{
			case ReinforceStep.TargetSelect:
				{
					_btnProtectIn.gameObject.SetActive(false);
					_btnProtectOut.gameObject.SetActive(false);
					_txtProtect.gameObject.SetActive(true);

					_txtProtect.SetCharacterSize(32);
					_txtProtect.Text = LocalizationUtil.GetMent(920244301);
				}
				break;
			case ReinforceStep.TargetSet:
			case ReinforceStep.IngredientSelect:
			case ReinforceStep.IngredientSet:
				{
					// When the controller reports protection unavailable, the message shows at
					// size 26 instead of the buttons.
					if (SingletonBase<ItemManager>.Instance._ReinforceEquipController._IsEnableDef == true)
					{
						// With a protect item, the out button shows its grade, icon and count,
						// with the count blank for amounts of 1 or less. Without one, the in
						// button shows.
						if (SingletonBase<ItemManager>.Instance._ReinforceEquipController._IsProtectItem == true)
						{
							_btnProtectOut.gameObject.SetActive(true);
							_btnProtectIn.gameObject.SetActive(false);

							ItemBase protectItem = SingletonBase<ItemManager>.Instance._ReinforceEquipController._DefItem;
							if (protectItem != null)
							{
								_imgProtectGrade.PlayAnim(protectItem._ItemTableInfo.GradeInt.ToString());

								// 이미지 설정
								ChangeSimpleSprite(_imgProtectItem, protectItem._ItemTableInfo.IconPathKey, 56, 56);
								if (protectItem._Amount > 1)
								{
									_txtProtectItemCount.Text = protectItem._Amount.ToString("N0");
								}
								else
								{
									_txtProtectItemCount.Text = string.Empty;
								}
							}
							else
							{
								// A protect flag without a _DefItem leaves both buttons hidden.
								_btnProtectOut.gameObject.SetActive(false);
							}
						}
						else
						{
							_btnProtectOut.gameObject.SetActive(false);
							_btnProtectIn.gameObject.SetActive(true);
						}

						_txtProtect.gameObject.SetActive(false);
					}
					else
					{
						_btnProtectIn.gameObject.SetActive(false);
						_btnProtectOut.gameObject.SetActive(false);
						_txtProtect.gameObject.SetActive(true);

						_txtProtect.SetCharacterSize(26);
						_txtProtect.Text = LocalizationUtil.GetMent(920244302);
					}
				}
				break;
			default:
				break;
		}
	}
}
