/*
 * Drives a skill-detail panel that shows one skill at a time in one of three modes: learning,
 * level-up practice and evolution. Setup binds every widget by name under the given parents and
 * wires the button and tab callbacks, so it must run before any other call. SelectSkill is the
 * central path: it writes the name, lock and description, chooses the mode from whether the hero
 * has learned the skill, and switches the tab, icon, grade and mode container. It then sets the
 * alarm badges and fills seven info columns. State shared across calls is the selected skill code,
 * the selected mode and one StringBuilder that every user empties after reading it. Damage, mana,
 * cooldown, passive and practice price all follow the curve base + growth × (level − 1)^exponent,
 * read from data tables.
 */
using OBTARIX;
using Holoville.HOTween.Core;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class SkillInfoModeController
{
	/// <summary>
	/// The values double as array indices and tab indices. SelectInfoMode indexes _modeContainer
	/// with (int)mode and SelectSkill passes (int)mode to the tab, so Info, Practice and Evolve
	/// must stay 0, 1 and 2. Count matches the three-element arrays and is not handled by any
	/// switch here.
	/// </summary>
	public enum Mode
	{
		Info,
		Practice,
		Evolve,
		Count
	}

	/// <summary>
	/// Command given to one evolve material slot's item. When that item receives a
	/// left-button-down, execute forwards the slot index fixed at construction to SelectItem. A
	/// null window makes execute do nothing.
	/// </summary>
	public class CmdEvolveItem : CommandPattern
	{
		private int _idx;

		private SkillInfoModeController _wnd;

		public CmdEvolveItem(SkillInfoModeController wnd, int idx)
		{
			_idx = idx;
			_wnd = wnd;
		}

		public override void execute()
		{
			if (_wnd != null)
			{
				_wnd.SelectItem(_idx);
			}
		}
	}

	/// <summary>
	/// One material slot of the evolve panel. Because it is a struct held in the _evolveItems
	/// array, its methods are called on the array element directly, which updates the stored
	/// element. Copying an element into a local and calling Setup or SetEvolveCode on the copy
	/// would leave the array unchanged.
	/// </summary>
	public struct EvolveMaterialItem
	{
		private PackedSprite _imgEvolveSlotBg;

		private PackedSprite _imgItemCountBg;

		private SpriteText _txtEvolveItemCount;

		private Transform _iconEvolveItem;

		private UIItem _evolveItem;

		/// <summary>
		/// Zero-based slot number. Table columns are numbered from one, so slot 0 reads the
		/// "evolve_material_item1" columns.
		/// </summary>
		private int _index;

		/// <summary>
		/// Material item code last written by SetEvolveIcon or SetEvolveItemCout, and read by
		/// SelectItem when the slot is pressed. When a skill has no material for this slot the
		/// value is not overwritten, so it keeps the previous skill's code.
		/// </summary>
		public int _materialCode;

		/// <summary>
		/// Finds the slot's widgets by name, starting from a background named with the index
		/// appended. For example, index 2 looks for "_imgEvolveSlotBg2" under parent, then finds
		/// the count background, count text and icon holder beneath it. A missing background throws
		/// at the next lookup because its transform is read without a check. The created UIItem
		/// routes presses to cmd.
		/// </summary>
		public void Setup(Transform parent, CmdEvolveItem cmd, int index)
		{
			_index = index;
			_imgEvolveSlotBg = UIContainerRoot.FindChildComponent<PackedSprite>(parent, "_imgEvolveSlotBg" + index);
			_imgItemCountBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgEvolveSlotBg.transform, "_imgItemCountBg");
			_txtEvolveItemCount = UIContainerRoot.FindChildComponent<SpriteText>(_imgItemCountBg.transform, "_txtItemCount");
			_iconEvolveItem = UIContainerRoot.FindChildComponent<Transform>(_imgEvolveSlotBg.transform, "_iconEvolveItem");
			_evolveItem = UIItem.Create(_iconEvolveItem, Vector2.zero, 0.8f);
			_evolveItem.SetCmdLBtnDown(cmd);
		}

		/// <summary>
		/// The count text is written only when SetEvolveIcon found a material. Otherwise
		/// SetEvolveIcon has already hidden the slot and there is nothing to count.
		/// </summary>
		public void SetEvolveCode(int skillCode)
		{
			if (SetEvolveIcon(skillCode))
			{
				SetEvolveItemCout(skillCode);
			}
		}

		/// <summary>
		/// Reads this slot's material code for the skill. A code of zero or less means the skill
		/// needs nothing in this slot, so the slot is hidden and false is returned. Otherwise the
		/// item icon is shown and the code is stored.
		/// </summary>
		private bool SetEvolveIcon(int skillCode)
		{
			int materialCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(skillCode, "evolve_material_item" + (_index + 1) + "_code");
			if (materialCode <= 0)
			{
				Enable(enable: false);
				return false;
			}
			_evolveItem.SetData(materialCode);
			_materialCode = materialCode;
			ItemBase item = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, materialCode);
			return true;
		}

		/// <summary>
		/// Writes "owned/required", with the owned number coloured by whether it covers the
		/// requirement and the rest in the white tag. The owned amount comes from the hero's
		/// inventory and is 0 when the item is not held. Example: required 5 and owned 3 gives the
		/// red tag, "3", the white tag, then "/5". Owned 5 or more takes the green tag, since only
		/// required &gt; owned counts as short. Always returns true.
		/// </summary>
		private bool SetEvolveItemCout(int skillCode)
		{
			int materialCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(skillCode, "evolve_material_item" + (_index + 1) + "_code");
			int requiredCount = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(skillCode, "evolve_material_item" + (_index + 1) + "_count");
			int ownedCount = 0;
			ItemBase item = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, materialCode);
			if (item != null)
			{
				ownedCount = item._Amount;
			}
			string redColor = "[#ff403f]";
			string greenColor = "[#00ff00]";
			string whiteColor = "[#ffffff]";
			StringBuilder stringBuilder = new StringBuilder();
			if (requiredCount > ownedCount)
			{
				stringBuilder.Append(redColor);
			}
			else
			{
				stringBuilder.Append(greenColor);
			}
			stringBuilder.Append(ownedCount);
			stringBuilder.Append(whiteColor);
			stringBuilder.Append("/");
			stringBuilder.Append(requiredCount);
			_txtEvolveItemCount.Text = stringBuilder.ToString();
			stringBuilder.Length = 0;
			_materialCode = materialCode;
			return true;
		}

		/// <summary>
		/// Toggles only the slot background. The count text and icon were found beneath it in
		/// Setup, so they are hidden and shown along with it.
		/// </summary>
		public void Enable(bool enable)
		{
			_imgEvolveSlotBg.gameObject.SetActive(enable);
		}
	}

	private const int EvolveItemSlotMax = 5;

	protected Transform _parent;

	/// <summary>
	/// Panel for each mode, indexed by Mode. Setup finds each one under the matching tab button:
	/// Info under _tabLearn, Practice under _tabLevelUp and Evolve under _tabEvolution.
	/// </summary>
	protected Transform[] _modeContainer = new Transform[3];

	/// <summary>
	/// Selector with one icon and left/right arrows, visible in Info and Practice. In Evolve mode
	/// _selectEvolveSkillContainer, the current-to-next pair, is shown instead.
	/// </summary>
	protected Transform _selectSkillsContainer;

	protected Transform _selectEvolveSkillContainer;

	protected SpriteText _txtLearnSkillInfo;

	protected UIButton _btnLearnSkill;

	protected SpriteText _txtLearn;

	protected SpriteText _txtLearnSkill;

	protected PackedSprite _imgLearnGold;

	protected SpriteText _txtPracticeSkillInfo;

	protected UIButton _btnAllPracticeSkill;

	protected SpriteText _txtAllPractice;

	protected UIButton _btnPracticeSkill;

	protected SpriteText _txtPracticeName;

	protected SpriteText _txtPractice;

	protected PackedSprite _imgPracticeGold;

	protected SpriteText _txtEvolve;

	protected UIButton _btnEvolveSkill;

	protected SpriteText _txtEvolveName;

	protected SpriteText _txtEvolveSkillPrice;

	protected PackedSprite _imgEvolveMoney;

	protected UIButton _btnEvolveSkillLeftSkip;

	protected UIButton _btnEvolveSkillRightSkip;

	protected PackedSprite _imgCurrentSkillGrade;

	protected SimpleSprite _imgCurrentSkillIcon;

	protected PackedSprite _imgEvolveSkillGrade;

	protected SimpleSprite _imgEvolveSkillIcon;

	protected UIButton _btnSkillLeftSkip;

	protected UIButton _btnSkillRightSkip;

	protected PackedSprite _imgSkillGrade;

	protected SimpleSprite _imgSkillIcon;

	protected PackedSprite _imgSkillLockBg;

	protected SpriteText _txtUnLockLevel;

	protected SpriteText _txtSkillName;

	protected SpriteText _txtSkillInfoDes;

	protected PackedSprite _imgPracticeAlaram;

	protected PackedSprite _imgEvolveAlaram;

	/// <summary>
	/// Code of the skill on display. SelectSkill sets it, and every info builder, price calculation
	/// and button handler reads it. SuccessEvolveSkill replaces it with the evolved skill's code.
	/// </summary>
	public int _selectSkillCode;

	/// <summary>
	/// Value fetched by EvolveSkillClick before sending the evolve request. SuccessEvolveSkill uses
	/// it to find the skill after it has evolved, then resets it to 0.
	/// </summary>
	protected int _selectSkillSeq;

	protected SpriteText _txtSkill;

	/// <summary>
	/// Label and value texts for the seven info columns, in the order level, grade, damage, mana,
	/// cooldown, special effect, passive. This is the order of SelectSkillInfo's parameters and of
	/// every info list built below.
	/// </summary>
	protected SpriteText[] _txtSkillInfoColumName = new SpriteText[7];

	protected SpriteText[] _txtSkillInfoColum = new SpriteText[7];

	/// <summary>
	/// Tab buttons and their labels, indexed by Mode. IsLearnedSkill shows or hides them depending
	/// on whether the skill is learned.
	/// </summary>
	protected UIStateToggleBtn[] _btnSkillMode = new UIStateToggleBtn[3];

	protected SpriteText[] _txtSkillMode = new SpriteText[3];

	/// <summary>
	/// Last chosen mode. The tab handlers set it before calling SelectSkill, which may overwrite it
	/// through SelectInfoMode. ModeSkillInfo then switches on the final value.
	/// </summary>
	public Mode _selectMode;

	private UITabButton _tab;

	/// <summary>
	/// Five slots, one per material column. Setup fills all five and EvolveModeProccess refreshes
	/// all five.
	/// </summary>
	protected EvolveMaterialItem[] _evolveItems = new EvolveMaterialItem[5];

	protected AllPracticeSkillPopup _allPracticePopup = new AllPracticeSkillPopup();

	protected EvolveSkillResultPopup _evolveResultPopup = new EvolveSkillResultPopup();

	/// <summary>
	/// Scratch builder shared by every text method in the class. Each user resets Length to 0 right
	/// after ToString, and the builders assume it starts empty. Any new use must clear it the same
	/// way, or its text leaks into the next string built.
	/// </summary>
	protected StringBuilder sb = new StringBuilder();

	/// <summary>
	/// Binds all widgets once. A lookup whose result is dereferenced without a check throws if the
	/// prefab lacks that name; the ones guarded with a null or bool test are optional.
	/// practicePopup and evolvePopup are the roots handed to the two sub-popups.
	/// </summary>
	public void Setup(Transform parent, Transform practicePopup, Transform evolvePopup)
	{
		_parent = parent;
		_txtSkill = UIContainerRoot.FindChildComponent<SpriteText>(_parent, "_txtSkill");
		_txtSkill.Text = LocalizationUtil.GetMent(920251001);
		BTButton skillInfosBg = UIContainerRoot.FindChildComponent<BTButton>(_parent, "_imgSkillInfosBg");
		if (skillInfosBg != null)
		{
			SkillInfoColumName skillInfoColumName = new SkillInfoColumName();
			// Column i takes its label from ment code 920250202 + i, so column 3 uses 920250205.
			// Its widget names come from SkillInfoColumName, whose name arrays need at least seven
			// entries. If _imgSkillInfosBg is missing, the columns stay null and SelectSkillInfo
			// would throw.
			for (int i = 0; i < _txtSkillInfoColumName.Length; i++)
			{
				_txtSkillInfoColumName[i] = UIContainerRoot.FindChildComponent<SpriteText>(skillInfosBg.transform, skillInfoColumName.infoNames[i]);
				_txtSkillInfoColumName[i].Text = LocalizationUtil.GetMent(920250202 + i);
				_txtSkillInfoColum[i] = UIContainerRoot.FindChildComponent<SpriteText>(skillInfosBg.transform, skillInfoColumName.colums[i]);
			}
		}
		BTButton skillDesBg = UIContainerRoot.FindChildComponent<BTButton>(_parent, "_imgSkillDesBg");
		if (skillDesBg != null)
		{
			_txtSkillInfoDes = UIContainerRoot.FindChildComponent<SpriteText>(skillDesBg.transform, "_txtSkillDes");
			_txtSkillName = UIContainerRoot.FindChildComponent<SpriteText>(skillDesBg.transform, "_txtSkillName");
		}
		_selectSkillsContainer = UIContainerRoot.FindChildComponent<Transform>(_parent, "_selectSkillsContainer");
		_selectSkillsContainer.gameObject.SetActive(value: true);
		_tab = UIContainerRoot.FindChildComponent<UITabButton>(_parent, "_tab");
		// Tab presses arrive in OnClickTab, which maps the selected tab index to a mode.
		_tab.SetCmdChangeTab(OnClickTab);
		_btnSkillMode[0] = UIContainerRoot.FindChildComponent<UIStateToggleBtn>(_tab.transform, "_tabLearn");
		_btnSkillMode[1] = UIContainerRoot.FindChildComponent<UIStateToggleBtn>(_tab.transform, "_tabLevelUp");
		_btnSkillMode[2] = UIContainerRoot.FindChildComponent<UIStateToggleBtn>(_tab.transform, "_tabEvolution");
		_imgPracticeAlaram = UIContainerRoot.FindChildComponent<PackedSprite>(_tab.transform, "_imgLevelUpAlaram");
		_imgPracticeAlaram.gameObject.SetActive(value: false);
		_imgEvolveAlaram = UIContainerRoot.FindChildComponent<PackedSprite>(_tab.transform, "_imgEvolveAlaram");
		_imgEvolveAlaram.gameObject.SetActive(value: false);
		_txtSkillMode[0] = UIContainerRoot.FindChildComponent<SpriteText>(_tab.transform, "_txtLearn");
		_txtSkillMode[1] = UIContainerRoot.FindChildComponent<SpriteText>(_tab.transform, "_txtLevelUp");
		_txtSkillMode[2] = UIContainerRoot.FindChildComponent<SpriteText>(_tab.transform, "_txtEvolve");
		int[] modeTextCodes = new int[3]
		{
			920251102,
			920250102,
			920250103
		};
		// A label is replaced only when its ment code exists in DataTable. Otherwise the text
		// already on the widget stays.
		for (int j = 0; j < _txtSkillMode.Length; j++)
		{
			if (SingletonGameObjectBase<DataTable>.Instance.HasCode(modeTextCodes[j]))
			{
				_txtSkillMode[j].Text = LocalizationUtil.GetMent(modeTextCodes[j]);
			}
		}
		_modeContainer[0] = UIContainerRoot.FindChildComponent<Transform>(_btnSkillMode[0].transform, "_infoModeContainer");
		_selectEvolveSkillContainer = UIContainerRoot.FindChildComponent<Transform>(_btnSkillMode[2].transform, "_selectEvolveSkillContainer");
		_selectEvolveSkillContainer.gameObject.SetActive(value: true);
		_txtLearnSkillInfo = UIContainerRoot.FindChildComponent<SpriteText>(_modeContainer[0], "_txtLearnSkillInfo");
		_btnLearnSkill = UIContainerRoot.AddInputDelegate<UIButton>(_modeContainer[0], "_btnLearnSkill", InfoModeSkillLearnClick);
		_txtLearn = UIContainerRoot.FindChildComponent<SpriteText>(_btnLearnSkill.transform, "_txtLearn");
		_txtLearnSkill = UIContainerRoot.FindChildComponent<SpriteText>(_btnLearnSkill.transform, "_txtLearnSkill");
		_imgLearnGold = UIContainerRoot.FindChildComponent<PackedSprite>(_txtLearnSkill.transform, "_imgMoney");
		_modeContainer[1] = UIContainerRoot.FindChildComponent<Transform>(_btnSkillMode[1].transform, "_practiceModeContainer");
		_txtPracticeSkillInfo = UIContainerRoot.FindChildComponent<SpriteText>(_modeContainer[1], "_txtPracticeSkillInfo");
		_btnAllPracticeSkill = UIContainerRoot.AddInputDelegate<UIButton>(_modeContainer[1], "_btnAllPracticeSkill", PracticeModeAllSkillClick);
		// The bool cast uses Unity's object conversion, which is false for a null or destroyed
		// object. The label lookup therefore runs only when the button was found.
		if ((bool)_btnAllPracticeSkill)
		{
			_txtAllPractice = UIContainerRoot.FindChildComponent<SpriteText>(_btnAllPracticeSkill.transform, "_txtAllPractice");
		}
		_btnPracticeSkill = UIContainerRoot.AddInputDelegate<UIButton>(_modeContainer[1], "_btnPracticeSkill", PracticeModeSkillClick);
		if ((bool)_btnPracticeSkill)
		{
			_txtPracticeName = UIContainerRoot.FindChildComponent<SpriteText>(_btnPracticeSkill.transform, "_txtPracticeName");
			_txtPractice = UIContainerRoot.FindChildComponent<SpriteText>(_btnPracticeSkill.transform, "_txtPractice");
			_imgPracticeGold = UIContainerRoot.FindChildComponent<PackedSprite>(_txtPractice.transform, "_imgMoney");
		}
		_allPracticePopup.Setup(practicePopup);
		UIContainerRoot.TransformEffect(practicePopup);
		_modeContainer[2] = UIContainerRoot.FindChildComponent<Transform>(_btnSkillMode[2].transform, "_evolveModeContainer");
		// The arrow names "_btnSkillLeftSkip" and "_btnSkillRightSkip" are looked up under both
		// selectors, so each selector's arrows get their own handler. Both pairs end in
		// PrevSelectSkill or NextSelectSkill and differ only in the sound played.
		_btnSkillLeftSkip = UIContainerRoot.AddInputDelegate<UIButton>(_selectSkillsContainer, "_btnSkillLeftSkip", PrevSelectSkillClick);
		_btnSkillRightSkip = UIContainerRoot.AddInputDelegate<UIButton>(_selectSkillsContainer, "_btnSkillRightSkip", NextSelectSkillClick);
		_imgSkillGrade = UIContainerRoot.FindChildComponent<PackedSprite>(_selectSkillsContainer, "_imgSkillGrade");
		if ((bool)_imgSkillGrade)
		{
			_imgSkillIcon = UIContainerRoot.FindChildComponent<SimpleSprite>(_imgSkillGrade.transform, "_imgSkillIcon");
			_imgSkillLockBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgSkillGrade.transform, "_imgSkillLockBg");
			if ((bool)_imgSkillLockBg)
			{
				_txtUnLockLevel = UIContainerRoot.FindChildComponent<SpriteText>(_imgSkillLockBg.transform, "_txtUnLockLevel");
			}
		}
		_btnEvolveSkillLeftSkip = UIContainerRoot.AddInputDelegate<UIButton>(_selectEvolveSkillContainer, "_btnSkillLeftSkip", PrevSelectEvolveSkillClick);
		_btnEvolveSkillRightSkip = UIContainerRoot.AddInputDelegate<UIButton>(_selectEvolveSkillContainer, "_btnSkillRightSkip", NextSelectEvolveSkillClick);
		_imgCurrentSkillGrade = UIContainerRoot.FindChildComponent<PackedSprite>(_selectEvolveSkillContainer, "_imgCurrentSkillGrade");
		_imgCurrentSkillIcon = UIContainerRoot.FindChildComponent<SimpleSprite>(_imgCurrentSkillGrade.transform, "_imgCurrentSkillIcon");
		_imgEvolveSkillGrade = UIContainerRoot.FindChildComponent<PackedSprite>(_selectEvolveSkillContainer, "_imgEvolveSkillGrade");
		_imgEvolveSkillIcon = UIContainerRoot.FindChildComponent<SimpleSprite>(_imgEvolveSkillGrade.transform, "_imgEvolveSkillIcon");
		// Each slot gets its own command carrying its index, so a press on slot k reaches
		// SelectItem(k).
		for (int k = 0; k < 5; k++)
		{
			_evolveItems[k].Setup(_modeContainer[2], new CmdEvolveItem(this, k), k);
		}
		_txtEvolve = UIContainerRoot.FindChildComponent<SpriteText>(_modeContainer[2], "_txtEvolve");
		_btnEvolveSkill = UIContainerRoot.AddInputDelegate<UIButton>(_modeContainer[2], "_btnEvolveSkill", EvolveSkillClick);
		if ((bool)_btnEvolveSkill)
		{
			_txtEvolveName = UIContainerRoot.FindChildComponent<SpriteText>(_btnEvolveSkill.transform, "_txtEvolveName");
			_txtEvolveSkillPrice = UIContainerRoot.FindChildComponent<SpriteText>(_btnEvolveSkill.transform, "_txtEvolveSkillPrice");
			if ((bool)_txtEvolveSkillPrice)
			{
				_imgEvolveMoney = UIContainerRoot.FindChildComponent<PackedSprite>(_txtEvolveSkillPrice.transform, "_imgEvolveMoney");
			}
		}
		// The evolve selector starts hidden; SelectVisibleSkillIcon shows it only for Evolve mode.
		// The result popup below also starts hidden until a successful evolve.
		_selectEvolveSkillContainer.gameObject.SetActive(value: false);
		_evolveResultPopup.Setup(evolvePopup);
		_evolveResultPopup.Enable(enable: false);
	}

	/// <summary>
	/// Each tab entry point records the wanted mode and redraws the current skill. SelectSkill may
	/// still change the mode: an unlearned skill always lands in Info, and asking for Info on a
	/// learned skill lands in Practice.
	/// </summary>
	public void InfoButtonClick()
	{
		_selectMode = Mode.Info;
		SelectSkill(_selectSkillCode);
	}

	public void PracticeButtonClick()
	{
		_selectMode = Mode.Practice;
		SelectSkill(_selectSkillCode);
	}

	public void EvolveButtonClick()
	{
		_selectMode = Mode.Evolve;
		SelectSkill(_selectSkillCode);
	}

	/// <summary>
	/// Switches mode from code rather than from a tab press, as done after learning a skill. Count
	/// is ignored.
	/// </summary>
	public void ChangeTab(Mode tabType)
	{
		switch (tabType)
		{
		case Mode.Info:
			InfoButtonClick();
			break;
		case Mode.Practice:
			PracticeButtonClick();
			break;
		case Mode.Evolve:
			EvolveButtonClick();
			break;
		}
	}

	/// <summary>
	/// Tab index 0, 1 and 2 map to Info, Practice and Evolve; any other index is ignored.
	/// </summary>
	private void OnClickTab(ref POINTER_INFO ptr)
	{
		int selectTab = _tab.GetSelectTab();
		switch (selectTab)
		{
		case 0:
			InfoButtonClick();
			break;
		case 1:
			PracticeButtonClick();
			break;
		case 2:
			EvolveButtonClick();
			break;
		}
	}

	/// <summary>
	/// Redraws the current skill only when its code is present in DataTable, so an unset or unknown
	/// code leaves the panel as it is.
	/// </summary>
	public void Refresh()
	{
		if (SingletonGameObjectBase<DataTable>.Instance.HasCode(_selectSkillCode))
		{
			SelectSkill(_selectSkillCode);
		}
	}

	/// <summary>
	/// Indices outside 0–4 are ignored. A valid press opens UIMoveDungeon for that slot's stored
	/// material code, together with ment code 920206001.
	/// </summary>
	public void SelectItem(int index)
	{
		if (index >= 0 && index < _evolveItems.Length)
		{
			UIMoveDungeon.Create(_evolveItems[index]._materialCode, 920206001);
		}
	}

	/// <summary>
	/// The text parts use the argument directly, but CheckModeAlaram, ModeSkillInfo and the mode
	/// processes read _selectSkillCode, so the field is set before them. Mode choice: an unlearned
	/// skill forces Info and turns the badges off. A learned skill keeps the requested mode but
	/// turns Info into Practice. Example: a learned skill with _selectMode Evolve stays in Evolve,
	/// while an unlearned one switches to Info even if Evolve was asked for.
	/// </summary>
	public void SelectSkill(int skillCode)
	{
		SelectSkillName(skillCode);
		SelectSkillLock(skillCode);
		SelectSkillMent(skillCode);
		_selectSkillCode = skillCode;
		Mode mode = Mode.Info;
		bool enable = true;
		// Besides answering, IsLearnedSkill shows or hides the tab buttons, so it runs before the
		// tab is changed.
		if (IsLearnedSkill(skillCode))
		{
			if (_selectMode == Mode.Info)
			{
				_selectMode = Mode.Practice;
			}
			mode = _selectMode;
			enable = true;
		}
		else
		{
			mode = Mode.Info;
			enable = false;
		}
		_tab.ChangeTab((int)mode);
		SelectVisibleSkillIcon(mode, skillCode);
		SelectModeSkillGrade(mode, skillCode);
		// SelectInfoMode stores mode in _selectMode, which is how the forced Info case reaches
		// ModeSkillInfo. ModeSkillInfo must therefore stay after it.
		SelectInfoMode(mode);
		CheckModeAlaram(enable);
		ModeSkillInfo();
	}

	public void ModeSkillInfo()
	{
		switch (_selectMode)
		{
		case Mode.Info:
			InfoModeSkillInfo();
			break;
		case Mode.Practice:
			PracticeModeSkillInfo();
			break;
		case Mode.Evolve:
			EvolveModeSkillInfo();
			break;
		}
	}

	/// <summary>
	/// Static counterpart of GetSkillLevel for callers without an instance. Searches the hero's
	/// active skills by exact code and returns that skill's level, or 1 when absent, so an
	/// unlearned skill reads as level 1.
	/// </summary>
	public static int GetSkillLevelStatic(int skillCode)
	{
		List<CharacterSkill> activeSkillList = SingletonGameObjectBase<CharacterManager>.Instance._Hero._SkillController.GetActiveSkillList();
		for (int i = 0; i < activeSkillList.Count; i++)
		{
			if (activeSkillList[i]._Code == skillCode)
			{
				return activeSkillList[i]._Level;
			}
		}
		return 1;
	}

	public static int GetEvolveSkillLevelStatic(int skillCode)
	{
		return Constants.GenericTable<Constants.SkillColum>.GetTable<int>(skillCode, Constants.SkillColum.need_skill_level);
	}

	/// <summary>
	/// True when the current level has reached the level needed to evolve; equal counts. Example:
	/// level 10 with need_skill_level 10 is true, and level 9 is false.
	/// </summary>
	public static bool IsEvolveSkillLevel(int skillCode)
	{
		int skillLevelStatic = GetSkillLevelStatic(skillCode);
		int evolveSkillLevelStatic = GetEvolveSkillLevelStatic(skillCode);
		return skillLevelStatic >= evolveSkillLevelStatic;
	}

	/// <summary>
	/// With enable set, the level-up badge follows GameUtil.IsPracticeSkill, and the evolve badge
	/// needs both the materials and the required level. With enable cleared, which is the unlearned
	/// case, both badges are hidden.
	/// </summary>
	protected void CheckModeAlaram(bool enable)
	{
		if (enable)
		{
			bool canPractice = GameUtil.IsPracticeSkill(_selectSkillCode);
			_imgPracticeAlaram.gameObject.SetActive(canPractice);
			bool canEvolve = GameUtil.IsEvolveSkillMaterialItem(_selectSkillCode) && IsEvolveSkillLevel(_selectSkillCode);
			_imgEvolveAlaram.gameObject.SetActive(canEvolve);
		}
		else
		{
			_imgPracticeAlaram.gameObject.SetActive(enable);
			_imgEvolveAlaram.gameObject.SetActive(enable);
		}
	}

	protected void InfoModeSkillInfo()
	{
		List<string> defaultSkillInfo = GetDefaultSkillInfo();
		SelectSkillInfo(defaultSkillInfo[0], defaultSkillInfo[1], defaultSkillInfo[2], defaultSkillInfo[3], defaultSkillInfo[4], defaultSkillInfo[5], defaultSkillInfo[6]);
	}

	/// <summary>
	/// Builds the seven column strings for the plain view at the current level. The grade text uses
	/// ment code 920251300 + effect_level. Passive type 1 adds 0.5 and converts to int, so 7.4
	/// becomes 8. Type 2 is multiplied by 100 and written with two decimals. Any other type leaves
	/// the passive column empty.
	/// </summary>
	protected List<string> GetDefaultSkillInfo()
	{
		List<string> skillInfo = new List<string>();
		int skillLevel = 0;
		int grade = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(_selectSkillCode, Constants.SkillColum.effect_level);
		skillLevel = GetSkillLevel(_selectSkillCode);
		sb.Append(LocalizationUtil.GetMent(920250011) + skillLevel);
		skillInfo.Add(sb.ToString());
		sb.Length = 0;
		skillInfo.Add(LocalizationUtil.GetMent(920251300 + grade));
		// The hero's object code, cast to a class code, picks the class-specific skill row, which
		// is used only for damage. Mana, cooldown and passive use the selected code.
		int skillCode = GameUtil.CalSkillCode((Constants.HeroClassCode)SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._ObjectCode, _selectSkillCode);
		skillInfo.Add(Convert.ToInt32(CalSkillDamage(skillCode, skillLevel)).ToString());
		skillInfo.Add(Convert.ToString(CalSkillMana(_selectSkillCode, skillLevel)));
		skillInfo.Add(Convert.ToString(CalSkillCoolTime(_selectSkillCode, skillLevel)));
		skillInfo.Add(GetSpecialEffectSkill(_selectSkillCode));
		int passiveEffectValueType = GetPassiveEffectValueType(_selectSkillCode);
		int passiveCode = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(_selectSkillCode, Constants.SkillColum.passive_code);
		int passiveNameCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(passiveCode, "name_code");
		string name = LocalizationUtil.GetName(passiveNameCode);
		if (passiveEffectValueType == 1)
		{
			sb.Append(GameUtil.InsertName(name, Convert.ToInt32(CalPassiveEffect(_selectSkillCode, skillLevel) + 0.5).ToString()));
		}
		else if (passiveEffectValueType == 2)
		{
			sb.Append(GameUtil.InsertName(name, (CalPassiveEffect(_selectSkillCode, skillLevel) * 100.0 + 0.005).ToString("F2")));
		}
		skillInfo.Add(sb.ToString());
		sb.Length = 0;
		return skillInfo;
	}

	/// <summary>
	/// Same columns as GetDefaultSkillInfo, plus the gain up to a target level. Single targets one
	/// level up; SeleBulk targets the hero's level, matching the all-practice popup. Mana and
	/// cooldown show only the current value.
	/// </summary>
	protected List<string> GetPracticeSkillInfo(SkillPractice type)
	{
		List<string> skillInfo = new List<string>();
		int skillLevel = 0;
		int grade = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(_selectSkillCode, Constants.SkillColum.effect_level);
		skillLevel = GetSkillLevel(_selectSkillCode);
		int targetLevel = skillLevel + 1;
		if (type == SkillPractice.SeleBulk)
		{
			targetLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value;
		}
		string greenColor = "[#00cc00]";
		sb.Append(LocalizationUtil.GetMent(920250011) + skillLevel);
		sb.Append(greenColor);
		sb.Append(" >> ");
		sb.Append(LocalizationUtil.GetMent(920250011) + targetLevel);
		skillInfo.Add(sb.ToString());
		sb.Length = 0;
		skillInfo.Add(LocalizationUtil.GetMent(920251300 + grade));
		int skillCode = GameUtil.CalSkillCode((Constants.HeroClassCode)SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._ObjectCode, _selectSkillCode);
		// Both damages are truncated to int before subtracting. Example: 10.7 at the current level
		// and 13.2 at the target give 10 and 13, shown as "10", the green tag, then " (+3)".
		int damageGain = (int)CalSkillDamage(skillCode, targetLevel) - (int)CalSkillDamage(skillCode, skillLevel);
		sb.Append((int)CalSkillDamage(skillCode, skillLevel));
		sb.Append(greenColor);
		sb.Append(" (+");
		sb.Append(damageGain);
		sb.Append(")");
		skillInfo.Add(sb.ToString());
		sb.Length = 0;
		skillInfo.Add(Convert.ToString(CalSkillMana(_selectSkillCode, skillLevel)));
		skillInfo.Add(Convert.ToString(CalSkillCoolTime(_selectSkillCode, skillLevel)));
		skillInfo.Add(GetSpecialEffectSkill(_selectSkillCode));
		int passiveEffectValueType = GetPassiveEffectValueType(_selectSkillCode);
		// Passive gain between the target and current level. Type 1 is rounded to a whole number;
		// type 2 is shown as a percentage with two decimals and a "%", so 0.10 rising to 0.12
		// shows "(+2.00%)".
		double passiveGain = CalPassiveEffect(_selectSkillCode, targetLevel) - CalPassiveEffect(_selectSkillCode, skillLevel);
		int passiveCode = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(_selectSkillCode, Constants.SkillColum.passive_code);
		int passiveNameCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(passiveCode, "name_code");
		string name = LocalizationUtil.GetName(passiveNameCode);
		if (passiveEffectValueType == 1)
		{
			sb.Append(GameUtil.InsertName(name, Convert.ToInt32(CalPassiveEffect(_selectSkillCode, skillLevel) + 0.5).ToString()));
		}
		else if (passiveEffectValueType == 2)
		{
			sb.Append(GameUtil.InsertName(name, (CalPassiveEffect(_selectSkillCode, skillLevel) * 100.0 + 0.005).ToString("F2")));
		}
		sb.Append(greenColor);
		sb.Append(" (+");
		if (passiveEffectValueType == 1)
		{
			sb.Append(Convert.ToInt32(passiveGain + 0.5));
		}
		else if (passiveEffectValueType == 2)
		{
			sb.Append((passiveGain * 100.0).ToString("F2"));
			sb.Append("%");
		}
		sb.Append(")");
		skillInfo.Add(sb.ToString());
		sb.Length = 0;
		return skillInfo;
	}

	/// <summary>
	/// Compares the selected skill with its next_skill_code skill, both at the current level. Level
	/// is shown alone, and grade as current &gt;&gt; next. Damage gain and passive gain appear only
	/// when positive. Mana and cooldown append "&gt;&gt; next" only when the next value is larger.
	/// The special-effect column adds, in parentheses, ment 920251205 when it exists, otherwise the
	/// next skill's special text.
	/// </summary>
	protected List<string> GetEvolveSkillInfo()
	{
		List<string> skillInfo = new List<string>();
		int skillLevel = 0;
		int grade = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(_selectSkillCode, Constants.SkillColum.effect_level);
		skillLevel = GetSkillLevel(_selectSkillCode);
		int nextSkillCode = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(_selectSkillCode, Constants.SkillColum.next_skill_code);
		int nextGrade = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(nextSkillCode, Constants.SkillColum.effect_level);
		string greenColor = "[#00cc00]";
		sb.Append(LocalizationUtil.GetMent(920250011) + skillLevel);
		skillInfo.Add(sb.ToString());
		sb.Length = 0;
		sb.Append(LocalizationUtil.GetMent(920251300 + grade));
		sb.Append(greenColor);
		sb.Append(" >> ");
		sb.Append(LocalizationUtil.GetMent(920251300 + nextGrade));
		skillInfo.Add(sb.ToString());
		sb.Length = 0;
		int skillCode = GameUtil.CalSkillCode((Constants.HeroClassCode)SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._ObjectCode, nextSkillCode);
		int currentSkillCode = GameUtil.CalSkillCode((Constants.HeroClassCode)SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._ObjectCode, _selectSkillCode);
		// The damage gain is computed from the untruncated floats and only then cast for display.
		// For example, 152.6 versus 140.2 shows "140" and "(+12)".
		float damageGain = CalSkillDamage(skillCode, skillLevel) - CalSkillDamage(currentSkillCode, skillLevel);
		sb.Append((int)CalSkillDamage(currentSkillCode, skillLevel));
		if (damageGain > 0f)
		{
			sb.Append(greenColor);
			sb.Append(" (+");
			sb.Append((int)damageGain);
			sb.Append(")");
		}
		skillInfo.Add(sb.ToString());
		sb.Length = 0;
		float manaGain = CalSkillMana(nextSkillCode, skillLevel) - CalSkillMana(_selectSkillCode, skillLevel);
		sb.Append(CalSkillMana(_selectSkillCode, skillLevel));
		if (manaGain > 0f)
		{
			sb.Append(greenColor);
			sb.Append(" >> ");
			sb.Append(CalSkillMana(nextSkillCode, skillLevel));
		}
		skillInfo.Add(sb.ToString());
		sb.Length = 0;
		float coolTimeGain = CalSkillCoolTime(nextSkillCode, skillLevel) - CalSkillCoolTime(_selectSkillCode, skillLevel);
		sb.Append(CalSkillCoolTime(_selectSkillCode, skillLevel));
		if (coolTimeGain > 0f)
		{
			sb.Append(greenColor);
			sb.Append(" >> ");
			sb.Append(CalSkillCoolTime(nextSkillCode, skillLevel));
		}
		skillInfo.Add(sb.ToString());
		sb.Length = 0;
		sb.Append(GetSpecialEffectSkill(_selectSkillCode));
		sb.Append(greenColor);
		sb.Append(" (");
		if (SingletonGameObjectBase<DataTable>.Instance.HasCode(920251205))
		{
			sb.Append(LocalizationUtil.GetMent(920251205));
		}
		else
		{
			sb.Append(GetSpecialEffectSkill(nextSkillCode));
		}
		sb.Append(")");
		skillInfo.Add(sb.ToString());
		sb.Length = 0;
		int passiveEffectValueType = GetPassiveEffectValueType(_selectSkillCode);
		double passiveGain = CalPassiveEffect(nextSkillCode, skillLevel) - CalPassiveEffect(_selectSkillCode, skillLevel);
		int passiveCode = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(_selectSkillCode, Constants.SkillColum.passive_code);
		int passiveNameCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(passiveCode, "name_code");
		string name = LocalizationUtil.GetName(passiveNameCode);
		if (passiveEffectValueType == 1)
		{
			sb.Append(GameUtil.InsertName(name, Convert.ToInt32(CalPassiveEffect(_selectSkillCode, skillLevel) + 0.5).ToString()));
		}
		else if (passiveEffectValueType == 2)
		{
			sb.Append(GameUtil.InsertName(name, (CalPassiveEffect(_selectSkillCode, skillLevel) * 100.0 + 0.005).ToString("F2")));
		}
		if (passiveGain > 0.0)
		{
			sb.Append(greenColor);
			sb.Append(" (+");
			if (passiveEffectValueType == 1)
			{
				sb.Append(Convert.ToInt32(passiveGain + 0.5));
			}
			else if (passiveEffectValueType == 2)
			{
				sb.Append((passiveGain * 100.0).ToString("F2"));
				sb.Append("%");
			}
			sb.Append(")");
		}
		skillInfo.Add(sb.ToString());
		sb.Length = 0;
		return skillInfo;
	}

	protected void PracticeModeSkillInfo()
	{
		List<string> practiceSkillInfo = GetPracticeSkillInfo(SkillPractice.Single);
		SelectSkillInfo(practiceSkillInfo[0], practiceSkillInfo[1], practiceSkillInfo[2], practiceSkillInfo[3], practiceSkillInfo[4], practiceSkillInfo[5], practiceSkillInfo[6]);
	}

	/// <summary>
	/// Opens the all-practice popup for the current skill and fills it with a price line and the
	/// bulk info. The price text is the hero's gold and the total cost with thousands separators,
	/// for example "12,500 / 3,000". The raw total is passed as the second argument. The columns
	/// come from GetPracticeSkillInfo, with the hero's level as the target.
	/// </summary>
	protected void AllPracticeSkillInfo()
	{
		_allPracticePopup.Show();
		_allPracticePopup.SelectSkill(_selectSkillCode);
		int heroLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value;
		int heroGold = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value;
		int skillLevel = GetSkillLevel(_selectSkillCode);
		int stepCount = heroLevel - skillLevel;
		int totalPrice = 0;
		// Sums the single-step price from the current skill level up to one below the hero level.
		// Example: skill level 3, hero level 6 gives the prices at levels 3, 4 and 5. When the
		// skill is already at or above the hero level stepCount is zero or negative, the loop never runs
		// and the total is 0.
		for (int i = 0; i < stepCount; i++)
		{
			totalPrice += CalPracticeSkillPriceGold(_selectSkillCode, skillLevel + i);
		}
		sb.Append(heroGold.ToString("N0"));
		sb.Append(" / ");
		sb.Append(totalPrice.ToString("N0"));
		_allPracticePopup.SetPracticePriceGold(sb.ToString(), totalPrice);
		sb.Length = 0;
		List<string> practiceSkillInfo = GetPracticeSkillInfo(SkillPractice.SeleBulk);
		_allPracticePopup.SelectSkillInfo(practiceSkillInfo[0], practiceSkillInfo[1], practiceSkillInfo[2], practiceSkillInfo[3], practiceSkillInfo[4], practiceSkillInfo[5], practiceSkillInfo[6]);
	}

	/// <summary>
	/// GetEvolveSkillCode returns 0 when the skill is not in the active list or has no next skill.
	/// In both cases the plain view is shown instead of a comparison.
	/// </summary>
	protected void EvolveModeSkillInfo()
	{
		List<string> skillInfo = null;
		if (GetEvolveSkillCode(_selectSkillCode) <= 0)
		{
			skillInfo = GetDefaultSkillInfo();
		}
		else
		{
			skillInfo = GetEvolveSkillInfo();
		}
		SelectSkillInfo(skillInfo[0], skillInfo[1], skillInfo[2], skillInfo[3], skillInfo[4], skillInfo[5], skillInfo[6]);
	}

	/// <summary>
	/// Writes the seven strings into the column texts in parameter order. Every list built in this
	/// class has exactly seven entries in the same order.
	/// </summary>
	public void SelectSkillInfo(string level, string grade, string damage, string mana, string cooltime, string speical, string passive)
	{
		_txtSkillInfoColum[0].Text = level;
		_txtSkillInfoColum[1].Text = grade;
		_txtSkillInfoColum[2].Text = damage;
		_txtSkillInfoColum[3].Text = mana;
		_txtSkillInfoColum[4].Text = cooltime;
		_txtSkillInfoColum[5].Text = speical;
		_txtSkillInfoColum[6].Text = passive;
	}

	/// <summary>
	/// All three panels are hidden first so that only the selected one ends up visible; then that
	/// mode's process fills it. The mode is stored before the switch, so the switch reads the new
	/// value.
	/// </summary>
	protected void SelectInfoMode(Mode mode)
	{
		_selectMode = mode;
		for (int i = 0; i < _modeContainer.Length; i++)
		{
			_modeContainer[i].gameObject.SetActive(value: false);
		}
		switch (_selectMode)
		{
		case Mode.Info:
			_modeContainer[(int)_selectMode].gameObject.SetActive(value: true);
			InfoModeProccess();
			break;
		case Mode.Practice:
			_modeContainer[(int)_selectMode].gameObject.SetActive(value: true);
			PracticeModeProccess();
			break;
		case Mode.Evolve:
			_modeContainer[(int)_selectMode].gameObject.SetActive(value: true);
			EvolveModeProccess();
			break;
		}
	}

	/// <summary>
	/// For an unlearned skill there are three cases. A need_cha_level of 0 or less hides the panel.
	/// A requirement above the hero's level shows the requirement text with the level inserted and
	/// hides the learn button. Otherwise the learn button shows with price_gold. A learned skill
	/// hides the panel.
	/// </summary>
	protected void InfoModeProccess()
	{
		List<CharacterSkill> skillList = SingletonGameObjectBase<CharacterManager>.Instance._Hero._SkillController.GetSkillList();
		if (GameUtil.GetPlayerAlreadyLearnedSkillCode(skillList, _selectSkillCode) <= 0)
		{
			int needLevel = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(_selectSkillCode, Constants.SkillColum.need_cha_level);
			if (needLevel <= 0)
			{
				_modeContainer[0].gameObject.SetActive(value: false);
			}
			else if (needLevel > SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value)
			{
				string ment = LocalizationUtil.GetMent(920251101);
				string text = GameUtil.InsertName(ment, Convert.ToString(needLevel));
				_txtLearnSkillInfo.Text = text;
				_btnLearnSkill.gameObject.SetActive(value: false);
			}
			else
			{
				_txtLearnSkillInfo.gameObject.SetActive(value: false);
				_btnLearnSkill.gameObject.SetActive(value: true);
				int priceGold = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(_selectSkillCode, Constants.SkillColum.price_gold);
				_txtLearn.Text = LocalizationUtil.GetMent(920251102);
				_txtLearnSkill.Text = priceGold.ToString("N0");
				// The gold icon is a child of the price text, so setting x = −(text width + 10)
				// keeps it clear of the text at any price length. A width of 40 gives x = −50. The
				// same placement is used for the practice and evolve prices.
				_imgLearnGold.transform.localPosition = new Vector3(0f - (_txtLearnSkill.TotalWidth + 10f), 0f, -10f);
			}
		}
		else
		{
			_modeContainer[0].gameObject.SetActive(value: false);
		}
	}

	/// <summary>
	/// Practice is capped at the hero's level. Below it, both practice buttons show, with the
	/// single-step price for the current level. At or above it, both buttons hide and the message
	/// for ment 920251008 shows. Example: skill level 5 with hero level 5 shows the message.
	/// </summary>
	protected void PracticeModeProccess()
	{
		int skillLevel = GetSkillLevel(_selectSkillCode);
		int heroLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value;
		if (skillLevel < heroLevel)
		{
			_btnAllPracticeSkill.gameObject.SetActive(value: true);
			_btnPracticeSkill.gameObject.SetActive(value: true);
			_txtAllPractice.Text = LocalizationUtil.GetMent(920251004);
			float skillBasicPriceGold = SingletonBase<GameDefines>.Instance.skillBasicPriceGold;
			float skillIncPriceGold = SingletonBase<GameDefines>.Instance.skillIncPriceGold;
			float skillOffsetCurve = SingletonBase<GameDefines>.Instance.skillOffsetCurve;
			int priceGold = CalPracticeSkillPriceGold(_selectSkillCode, skillLevel);
			_txtPracticeName.Text = LocalizationUtil.GetMent(920251002);
			_txtPractice.Text = priceGold.ToString("N0");
			_txtPracticeSkillInfo.gameObject.SetActive(value: false);
			_imgPracticeGold.transform.localPosition = new Vector3(0f - (_txtPractice.TotalWidth + 10f), 0f, -10f);
		}
		else
		{
			_btnAllPracticeSkill.gameObject.SetActive(value: false);
			_btnPracticeSkill.gameObject.SetActive(value: false);
			_txtPracticeSkillInfo.gameObject.SetActive(value: true);
			_txtPracticeSkillInfo.Text = LocalizationUtil.GetMent(920251008);
		}
	}

	/// <summary>
	/// When the skill has a next skill there are three outcomes. A level too low shows the required
	/// level. A level that is met with materials missing shows ment 920251202. A met level with
	/// materials shows the evolve button with evolve_price_gold. Without a next skill, all slots
	/// and the button hide and ment 920251204 shows.
	/// </summary>
	protected void EvolveModeProccess()
	{
		int skillLevel = GetSkillLevel(_selectSkillCode);
		int evolveSkillCode = GetEvolveSkillCode(_selectSkillCode);
		if (evolveSkillCode > 0)
		{
			int evolveSkillLevel = GetEvolveSkillLevel(_selectSkillCode);
			if (evolveSkillLevel <= skillLevel)
			{
				if (!GameUtil.IsEvolveSkillMaterialItem(_selectSkillCode))
				{
					_btnEvolveSkill.gameObject.SetActive(value: false);
					_txtEvolve.gameObject.SetActive(value: true);
					_txtEvolve.Text = LocalizationUtil.GetMent(920251202);
				}
				else
				{
					_btnEvolveSkill.gameObject.SetActive(value: true);
					_txtEvolve.gameObject.SetActive(value: false);
					int priceGold = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(_selectSkillCode, Constants.SkillColum.evolve_price_gold);
					_txtEvolveName.Text = LocalizationUtil.GetMent(920251201);
					_txtEvolveSkillPrice.Text = priceGold.ToString("N0");
					_imgEvolveMoney.transform.localPosition = new Vector3(0f - (_txtEvolveSkillPrice.TotalWidth + 10f), 0f, -10f);
				}
			}
			else
			{
				_btnEvolveSkill.gameObject.SetActive(value: false);
				_txtEvolve.gameObject.SetActive(value: true);
				string ment = LocalizationUtil.GetMent(920251203);
				_txtEvolve.Text = GameUtil.InsertName(ment, Convert.ToString(evolveSkillLevel));
			}
			// Each slot is enabled before SetEvolveCode so that a slot hidden for an earlier skill
			// can reappear. SetEvolveCode hides it again when this skill has no material for it.
			for (int i = 0; i < _evolveItems.Length; i++)
			{
				_evolveItems[i].Enable(enable: true);
				_evolveItems[i].SetEvolveCode(_selectSkillCode);
			}
		}
		else
		{
			for (int j = 0; j < _evolveItems.Length; j++)
			{
				_evolveItems[j].Enable(enable: false);
			}
			_btnEvolveSkill.gameObject.SetActive(value: false);
			_txtEvolve.gameObject.SetActive(value: true);
			_txtEvolve.Text = LocalizationUtil.GetMent(920251204);
		}
	}

	/// <summary>
	/// Same search as GetSkillLevelStatic: the level of the active skill with this exact code, or 1
	/// when it is not found.
	/// </summary>
	protected int GetSkillLevel(int skillCode)
	{
		List<CharacterSkill> activeSkillList = SingletonGameObjectBase<CharacterManager>.Instance._Hero._SkillController.GetActiveSkillList();
		for (int i = 0; i < activeSkillList.Count; i++)
		{
			if (activeSkillList[i]._Code == skillCode)
			{
				return activeSkillList[i]._Level;
			}
		}
		return 1;
	}

	/// <summary>
	/// Reads next_skill_code only for a skill that is in the active list. Any other code yields 0,
	/// which callers treat as nothing to evolve into.
	/// </summary>
	protected int GetEvolveSkillCode(int skillCode)
	{
		List<CharacterSkill> activeSkillList = SingletonGameObjectBase<CharacterManager>.Instance._Hero._SkillController.GetActiveSkillList();
		for (int i = 0; i < activeSkillList.Count; i++)
		{
			if (activeSkillList[i]._Code == skillCode)
			{
				return Constants.GenericTable<Constants.SkillColum>.GetTable<int>(activeSkillList[i]._Code, Constants.SkillColum.next_skill_code);
			}
		}
		return 0;
	}

	protected int GetEvolveSkillLevel(int skillCode)
	{
		return Constants.GenericTable<Constants.SkillColum>.GetTable<int>(skillCode, Constants.SkillColum.need_skill_level);
	}

	/// <summary>
	/// Special-effect text from the skill's skill_ment_code, or an empty string when that code is
	/// not in DataTable.
	/// </summary>
	protected string GetSpecialEffectSkill(int skillCode)
	{
		int mentCode = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(skillCode, Constants.SkillColum.skill_ment_code);
		if (!SingletonGameObjectBase<DataTable>.Instance.HasCode(mentCode))
		{
			return string.Empty;
		}
		return LocalizationUtil.GetMent(mentCode);
	}

	/// <summary>
	/// Damage comes from whichever buff slot has code 330120001. buff1 is checked first, then
	/// buff2, and if neither matches the buff1 columns are used. Example: base 100, growth 20 and
	/// exponent 1 at level 4 give 100 + 20 × 3 = 160. At level 1, Pow(0, exponent) is 0 for a
	/// positive exponent, so the result is the base value.
	/// </summary>
	protected float CalSkillDamage(int skillCode, int level)
	{
		int buff1Code = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(skillCode, Constants.SkillColum.buff1_code);
		int buff2Code = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(skillCode, Constants.SkillColum.buff2_code);
		float baseValue = 0f;
		float growth = 0f;
		float exponent = 0f;
		Constants.SkillColum baseColum = Constants.SkillColum.buff1_value;
		Constants.SkillColum growthColum = Constants.SkillColum.buff1_value2;
		Constants.SkillColum exponentColum = Constants.SkillColum.buff1_value3;
		if (buff1Code == 330120001)
		{
			baseColum = Constants.SkillColum.buff1_value;
			growthColum = Constants.SkillColum.buff1_value2;
			exponentColum = Constants.SkillColum.buff1_value3;
		}
		else if (buff2Code == 330120001)
		{
			baseColum = Constants.SkillColum.buff2_value;
			growthColum = Constants.SkillColum.buff2_value2;
			exponentColum = Constants.SkillColum.buff2_value3;
		}
		baseValue = Constants.GenericTable<Constants.SkillColum>.GetTable<float>(skillCode, baseColum);
		growth = Constants.GenericTable<Constants.SkillColum>.GetTable<float>(skillCode, growthColum);
		exponent = Constants.GenericTable<Constants.SkillColum>.GetTable<float>(skillCode, exponentColum);
		return baseValue + growth * Mathf.Pow(level - 1, exponent);
	}

	/// <summary>
	/// Mana cost falls with level because growth is subtracted. Example: base 50, growth 2 and
	/// exponent 1 at level 6 give 50 − 2 × 5 = 40.
	/// </summary>
	protected float CalSkillMana(int skillCode, int level)
	{
		float baseMana = Constants.GenericTable<Constants.SkillColum>.GetTable<float>(skillCode, Constants.SkillColum.need_mp_value);
		float growth = Constants.GenericTable<Constants.SkillColum>.GetTable<float>(skillCode, Constants.SkillColum.need_mp_value2);
		float exponent = Constants.GenericTable<Constants.SkillColum>.GetTable<float>(skillCode, Constants.SkillColum.need_mp_value3);
		float mana = baseMana - growth * Mathf.Pow(level - 1, exponent);
		// The curve value is returned as computed.
		return mana;
	}

	/// <summary>
	/// Cooldown shrinks with level the same way. Example: base 12, growth 0.5 and exponent 1 at
	/// level 5 give 12 − 0.5 × 4 = 10.
	/// </summary>
	protected float CalSkillCoolTime(int skillCode, int level)
	{
		float baseCoolTime = Constants.GenericTable<Constants.SkillColum>.GetTable<float>(skillCode, Constants.SkillColum.cooltime_value);
		float growth = Constants.GenericTable<Constants.SkillColum>.GetTable<float>(skillCode, Constants.SkillColum.cooltime_value2);
		float exponent = Constants.GenericTable<Constants.SkillColum>.GetTable<float>(skillCode, Constants.SkillColum.cooltime_value3);
		float coolTime = baseCoolTime - growth * Mathf.Pow(level - 1, exponent);
		return coolTime;
	}

	/// <summary>
	/// Passive name with its value at the current level inserted as a whole percentage, so 0.25
	/// becomes "25". Returns an empty string when the passive code or its name code is not in
	/// DataTable.
	/// </summary>
	protected string GetPassiveEffectName(int skillCode)
	{
		int passiveCode = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(skillCode, Constants.SkillColum.passive_code);
		if (!SingletonGameObjectBase<DataTable>.Instance.HasCode(passiveCode))
		{
			return string.Empty;
		}
		int nameCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(passiveCode, "name_code");
		if (!SingletonGameObjectBase<DataTable>.Instance.HasCode(nameCode))
		{
			return string.Empty;
		}
		string name = LocalizationUtil.GetName(nameCode);
		int effectPercent = Convert.ToInt32(CalPassiveEffect(skillCode, GetSkillLevel(skillCode)) * 100.0);
		return GameUtil.InsertName(name, Convert.ToString(effectPercent));
	}

	/// <summary>
	/// Passive strength from the passive's own row, using the same curve as damage. A skill whose
	/// passive code is not in DataTable gives 0.
	/// </summary>
	protected double CalPassiveEffect(int skillCode, int level)
	{
		int passiveCode = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(skillCode, Constants.SkillColum.passive_code);
		if (!SingletonGameObjectBase<DataTable>.Instance.HasCode(passiveCode))
		{
			return 0.0;
		}
		float baseValue = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(passiveCode, "buff_value");
		float growth = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(passiveCode, "buff_value2");
		float exponent = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(passiveCode, "buff_value3");
		return baseValue + growth * Mathf.Pow(level - 1, exponent);
	}

	/// <summary>
	/// Display type of the passive value, or 0 when the passive code is missing. The builders above
	/// treat 1 as a whole number and 2 as a fraction shown as a percentage.
	/// </summary>
	protected int GetPassiveEffectValueType(int skillCode)
	{
		int passiveCode = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(skillCode, Constants.SkillColum.passive_code);
		if (!SingletonGameObjectBase<DataTable>.Instance.HasCode(passiveCode))
		{
			return 0;
		}
		return (int)SingletonGameObjectBase<DataTable>.Instance.GetData(passiveCode, "buff_value_type");
	}

	/// <summary>
	/// Single-step practice price from global GameDefines values, rounded to the nearest int by
	/// Convert.ToInt32. Example: basic 100, increment 50 and curve 2 at level 3 give 100 + 50 × 2²
	/// = 300. At level 1 the price is the basic value.
	/// </summary>
	protected int CalPracticeSkillPriceGold(int skillCode, int level)
	{
		float skillBasicPriceGold = SingletonBase<GameDefines>.Instance.skillBasicPriceGold;
		float skillIncPriceGold = SingletonBase<GameDefines>.Instance.skillIncPriceGold;
		float skillOffsetCurve = SingletonBase<GameDefines>.Instance.skillOffsetCurve;
		return Convert.ToInt32(skillBasicPriceGold + skillIncPriceGold * Mathf.Pow(level - 1, skillOffsetCurve));
	}

	/// <summary>
	/// Name line in the form: level ment, level, space, name, space, then the grade ment in
	/// parentheses. A missing name code shows "None" and skips the rest.
	/// </summary>
	protected void SelectSkillName(int skillCode)
	{
		int nameCode = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(skillCode, Constants.SkillColum.name_code);
		int grade = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(skillCode, Constants.SkillColum.effect_level);
		if (!SingletonGameObjectBase<DataTable>.Instance.HasCode(nameCode))
		{
			_txtSkillName.Text = "None";
			return;
		}
		string name = LocalizationUtil.GetName(nameCode);
		int skillLevel = 0;
		skillLevel = GetSkillLevel(skillCode);
		string ment = LocalizationUtil.GetMent(920251300 + grade);
		sb.Append(LocalizationUtil.GetMent(920250011));
		sb.Append(skillLevel);
		sb.Append(" ");
		sb.Append(name);
		sb.Append(" ");
		sb.Append("(");
		sb.Append(ment);
		sb.Append(")");
		_txtSkillName.Text = sb.ToString();
		sb.Length = 0;
	}

	/// <summary>
	/// A key of 0 or less returns before clearing, so the previous icon stays. The sprite is
	/// swapped through the open UISkillInfo container at 92 × 92. When that container is not open,
	/// the icon is cleared and left empty.
	/// </summary>
	protected void SelectSkillIcon(int skillCode)
	{
		int iconKey = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(skillCode, Constants.SkillColum.icon_img_key);
		if (iconKey <= 0)
		{
			return;
		}
		if (_imgSkillIcon != null)
		{
			_imgSkillIcon.Clear();
		}
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UISkillInfo.GetDefaultName()))
		{
			UISkillInfo uiSkillInfo = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UISkillInfo.GetDefaultName()) as UISkillInfo;
			if (null == uiSkillInfo)
			{
				return;
			}
			uiSkillInfo.ChangeSimpleSprite(_imgSkillIcon, iconKey, 92, 92);
		}
	}

	/// <summary>
	/// Sets the current icon, then the next skill's icon. Without a next skill, iconKey still holds
	/// the current key, so both show the same icon. A null UISkillInfo result returns early and
	/// skips the second icon as well.
	/// </summary>
	protected void SelectEvolveSkillIcon(int skillCode)
	{
		int iconKey = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(skillCode, Constants.SkillColum.icon_img_key);
		if (iconKey > 0)
		{
			if (_imgCurrentSkillIcon != null)
			{
				_imgCurrentSkillIcon.Clear();
			}
			if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UISkillInfo.GetDefaultName()))
			{
				UISkillInfo uiSkillInfo = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UISkillInfo.GetDefaultName()) as UISkillInfo;
				if (null == uiSkillInfo)
				{
					return;
				}
				uiSkillInfo.ChangeSimpleSprite(_imgCurrentSkillIcon, iconKey, 92, 92);
			}
		}
		int nextSkillCode = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(skillCode, Constants.SkillColum.next_skill_code);
		if (nextSkillCode > 0)
		{
			iconKey = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(nextSkillCode, Constants.SkillColum.icon_img_key);
		}
		if (iconKey <= 0)
		{
			return;
		}
		if (_imgEvolveSkillIcon != null)
		{
			_imgEvolveSkillIcon.Clear();
		}
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UISkillInfo.GetDefaultName()))
		{
			UISkillInfo uiSkillInfo = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UISkillInfo.GetDefaultName()) as UISkillInfo;
			if (null == uiSkillInfo)
			{
				return;
			}
			uiSkillInfo.ChangeSimpleSprite(_imgEvolveSkillIcon, iconKey, 92, 92);
		}
	}

	/// <summary>
	/// Info and Practice share the single-icon selector. Evolve swaps to the current-and-next
	/// selector, and each is filled by its own icon method.
	/// </summary>
	protected void SelectVisibleSkillIcon(Mode mode, int skillCode)
	{
		if (mode == Mode.Info || mode == Mode.Practice)
		{
			_selectSkillsContainer.gameObject.SetActive(value: true);
			_selectEvolveSkillContainer.gameObject.SetActive(value: false);
			SelectSkillIcon(skillCode);
		}
		else
		{
			_selectSkillsContainer.gameObject.SetActive(value: false);
			_selectEvolveSkillContainer.gameObject.SetActive(value: true);
			SelectEvolveSkillIcon(skillCode);
		}
	}

	protected void SelectModeSkillGrade(Mode mode, int skillCode)
	{
		if (mode == Mode.Info || mode == Mode.Practice)
		{
			SelectSkillGrade(skillCode);
		}
		else
		{
			SelectEvolveSkillGrade(skillCode);
		}
	}

	/// <summary>
	/// Grade animations are zero-based, so effect_level 1 plays animation 0.
	/// </summary>
	protected void SelectSkillGrade(int skillCode)
	{
		int grade = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(skillCode, Constants.SkillColum.effect_level);
		_imgSkillGrade.PlayAnim(grade - 1);
	}

	/// <summary>
	/// The current grade goes on the left. The right shows the next skill's grade, or the current
	/// grade again when there is no next skill.
	/// </summary>
	protected void SelectEvolveSkillGrade(int skillCode)
	{
		int grade = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(skillCode, Constants.SkillColum.effect_level);
		_imgCurrentSkillGrade.PlayAnim(grade - 1);
		int nextSkillCode = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(skillCode, Constants.SkillColum.next_skill_code);
		if (nextSkillCode > 0)
		{
			grade = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(nextSkillCode, Constants.SkillColum.effect_level);
		}
		_imgEvolveSkillGrade.PlayAnim(grade - 1);
	}

	/// <summary>
	/// An unlearned skill shows the lock overlay. The learn button is enabled only when the hero's
	/// level reaches need_cha_level; otherwise the overlay shows the level ment followed by the
	/// required level. A learned skill hides the overlay and leaves the button as it was.
	/// </summary>
	protected void SelectSkillLock(int skillCode)
	{
		List<CharacterSkill> skillList = SingletonGameObjectBase<CharacterManager>.Instance._Hero._SkillController.GetSkillList();
		int playerAlreadyLearnedSkillCode = GameUtil.GetPlayerAlreadyLearnedSkillCode(skillList, skillCode);
		if (playerAlreadyLearnedSkillCode <= 0)
		{
			_imgSkillLockBg.gameObject.SetActive(value: true);
			int needLevel = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(skillCode, Constants.SkillColum.need_cha_level);
			int heroLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value;
			if (heroLevel >= needLevel)
			{
				_btnLearnSkill.controlIsEnabled = true;
				_txtUnLockLevel.Text = string.Empty;
			}
			else
			{
				_btnLearnSkill.controlIsEnabled = false;
				_txtUnLockLevel.Text = LocalizationUtil.GetMent(920250011) + needLevel;
			}
		}
		else
		{
			_imgSkillLockBg.gameObject.SetActive(value: false);
		}
	}

	/// <summary>
	/// A skill counts as learned when GameUtil.GetPlayerAlreadyLearnedSkillCode returns a positive
	/// code. An unlearned skill shows only the learn tab; a learned one shows the level-up and
	/// evolution tabs as well.
	/// </summary>
	protected bool IsLearnedSkill(int skillCode)
	{
		List<CharacterSkill> skillList = SingletonGameObjectBase<CharacterManager>.Instance._Hero._SkillController.GetSkillList();
		int playerAlreadyLearnedSkillCode = GameUtil.GetPlayerAlreadyLearnedSkillCode(skillList, skillCode);
		if (playerAlreadyLearnedSkillCode <= 0)
		{
			_btnSkillMode[1].gameObject.SetActive(value: false);
			_txtSkillMode[1].gameObject.SetActive(value: false);
			_btnSkillMode[2].gameObject.SetActive(value: false);
			_txtSkillMode[2].gameObject.SetActive(value: false);
			_btnSkillMode[0].gameObject.SetActive(value: true);
			_txtSkillMode[0].gameObject.SetActive(value: true);
			return false;
		}
		_btnSkillMode[1].gameObject.SetActive(value: true);
		_txtSkillMode[1].gameObject.SetActive(value: true);
		_btnSkillMode[2].gameObject.SetActive(value: true);
		_txtSkillMode[2].gameObject.SetActive(value: true);
		_btnSkillMode[1].gameObject.SetActive(value: true);
		_txtSkillMode[0].gameObject.SetActive(value: true);
		return true;
	}

	protected void SelectSkillMent(int skillCode)
	{
		int descriptionCode = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(skillCode, Constants.SkillColum.description_code);
		string text = string.Empty;
		if (SingletonGameObjectBase<DataTable>.Instance.HasCode(descriptionCode))
		{
			text = LocalizationUtil.GetMent(descriptionCode);
		}
		_txtSkillInfoDes.Text = text;
	}

	/// <summary>
	/// Builds the class's basic skills in order. Each entry is replaced by the learned variant when
	/// there is one, then by the code of the hero's matching skill, so the list holds the codes the
	/// panel actually shows. Steps one back from the current entry and wraps: with [A, B, C], A
	/// goes to C and B goes to A. A code not in the list also goes to the last entry.
	/// </summary>
	protected int PrevSelectSkill()
	{
		List<CharacterSkill> skillList = SingletonGameObjectBase<CharacterManager>.Instance._Hero._SkillController.GetSkillList();
		List<int> skillCodes = new List<int>();
		int characterClassCode = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode;
		List<int> classBasicSkills = GameUtil.GetClassBasicSkills(characterClassCode);
		for (int i = 0; i < classBasicSkills.Count; i++)
		{
			int basicSkillCode = Convert.ToInt32(classBasicSkills[i]);
			int playerAlreadyLearnedSkillCode = GameUtil.GetPlayerAlreadyLearnedSkillCode(skillList, basicSkillCode);
			int skillCode = 0;
			if (playerAlreadyLearnedSkillCode <= 0)
			{
				skillCode = basicSkillCode;
			}
			else
			{
				skillCode = playerAlreadyLearnedSkillCode;
			}
			CharacterSkill characterSkill = SingletonGameObjectBase<CharacterManager>.Instance._Hero._SkillController.FindSkill(skillCode);
			if (characterSkill != null)
			{
				skillCodes.Add(characterSkill._Code);
			}
			else
			{
				skillCodes.Add(skillCode);
			}
		}
		// The last index is the default, used when the current skill is first or not found. The
		// loop replaces it only when an earlier entry exists.
		int targetIndex = ((skillCodes.Count <= 0) ? 0 : (skillCodes.Count - 1));
		for (int j = 0; j < skillCodes.Count; j++)
		{
			if (skillCodes[j] != _selectSkillCode)
			{
				continue;
			}
			if (j - 1 > -1)
			{
				targetIndex = j - 1;
				break;
			}
		}
		// Indexing throws if the class has no basic skills, because skillCodes is then empty. An entry
		// of 0 keeps the current selection.
		if (skillCodes[targetIndex] == 0)
		{
			return _selectSkillCode;
		}
		return skillCodes[targetIndex];
	}

	/// <summary>
	/// Uses the same list as PrevSelectSkill but steps forward and wraps to the first entry: with
	/// [A, B, C], C goes to A and A goes to B. A code not in the list goes to the first entry.
	/// </summary>
	protected int NextSelectSkill()
	{
		List<CharacterSkill> skillList = SingletonGameObjectBase<CharacterManager>.Instance._Hero._SkillController.GetSkillList();
		List<int> skillCodes = new List<int>();
		int characterClassCode = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode;
		List<int> classBasicSkills = GameUtil.GetClassBasicSkills(characterClassCode);
		for (int i = 0; i < classBasicSkills.Count; i++)
		{
			int basicSkillCode = Convert.ToInt32(classBasicSkills[i]);
			int playerAlreadyLearnedSkillCode = GameUtil.GetPlayerAlreadyLearnedSkillCode(skillList, basicSkillCode);
			int skillCode = 0;
			if (playerAlreadyLearnedSkillCode <= 0)
			{
				skillCode = basicSkillCode;
			}
			else
			{
				skillCode = playerAlreadyLearnedSkillCode;
			}
			CharacterSkill characterSkill = SingletonGameObjectBase<CharacterManager>.Instance._Hero._SkillController.FindSkill(skillCode);
			if (characterSkill != null)
			{
				skillCodes.Add(characterSkill._Code);
			}
			else
			{
				skillCodes.Add(skillCode);
			}
		}
		int targetIndex = 0;
		for (int j = 0; j < skillCodes.Count; j++)
		{
			if (skillCodes[j] != _selectSkillCode)
			{
				continue;
			}
			if (j + 1 < skillCodes.Count)
			{
				targetIndex = j + 1;
				break;
			}
		}
		if (skillCodes[targetIndex] == 0)
		{
			return _selectSkillCode;
		}
		return skillCodes[targetIndex];
	}

	/// <summary>
	/// The arrow handlers act on taps only. They drop other pointer targets, play the click
	/// animation and the arrow sound, then select the neighbouring skill.
	/// </summary>
	private void PrevSelectSkillClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_arrow);
			SelectSkill(PrevSelectSkill());
		}
	}

	private void NextSelectSkillClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_arrow);
			SelectSkill(NextSelectSkill());
		}
	}

	/// <summary>
	/// Learns the skill for its price_gold. On success a confirmation popup appears, the hero's GS
	/// is refreshed, and ChangeTab(Mode.Practice) redraws the panel, which now sees the skill as
	/// learned. A failed request changes nothing here.
	/// </summary>
	private void InfoModeSkillLearnClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			int priceGold = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(_selectSkillCode, Constants.SkillColum.price_gold);
			SingletonBase<CharacterSkillManager>.Instance.LearnSkill(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, 0, _selectSkillCode, priceGold, 0, delegate(bool isSuccess)
			{
				if (isSuccess)
				{
					UISystemFadeOutPopUp.Confirm(920851003, null);
					SingletonGameObjectBase<CharacterManager>.Instance._Hero.RefreshGs();
					ChangeTab(Mode.Practice);
				}
			});
		}
	}

	private void PracticeModeAllSkillClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			AllPracticeSkillInfo();
		}
	}

	/// <summary>
	/// Charges the same single-step price shown in PracticeModeProccess, computed from the current
	/// level at tap time.
	/// </summary>
	private void PracticeModeSkillClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			int priceGold = CalPracticeSkillPriceGold(_selectSkillCode, GetSkillLevel(_selectSkillCode));
			SingletonBase<CharacterSkillManager>.Instance.LevelUpSkill(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _selectSkillCode, SkillPractice.Single, priceGold, 0, RefreshSkillInfo());
		}
	}

	/// <summary>
	/// Returns a new callback on each call. On success the callback shows the confirmation popup
	/// and refreshes the hero's GS, but it does not redraw this panel.
	/// </summary>
	public Action<bool> RefreshSkillInfo()
	{
		Action<bool> action = delegate(bool res)
		{
			if (res)
			{
				UISystemFadeOutPopUp.Confirm(920851003, null);
				SingletonGameObjectBase<CharacterManager>.Instance._Hero.RefreshGs();
			}
		};
		return action;
	}

	private void PrevSelectEvolveSkillClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic);
			SelectSkill(PrevSelectSkill());
		}
	}

	private void NextSelectEvolveSkillClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic);
			SelectSkill(NextSelectSkill());
		}
	}

	/// <summary>
	/// The value from GetSkillCode is kept in _selectSkillSeq before the request, so that
	/// SuccessEvolveSkill can still find the skill after evolution has given it a new code.
	/// </summary>
	private void EvolveSkillClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			int priceGold = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(_selectSkillCode, Constants.SkillColum.evolve_price_gold);
			_selectSkillSeq = SingletonBase<CharacterSkillManager>.Instance.GetSkillCode(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _selectSkillCode);
			SingletonBase<CharacterSkillManager>.Instance.EvolveSkill(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _selectSkillCode, priceGold, 0, SuccessEvolveSkill);
		}
	}

	/// <summary>
	/// On success, shows the result popup. When the skill is found, it plays the success sound,
	/// moves _selectSkillCode to the evolved code, shows that code in the popup and plays the
	/// UISkillInfo particle. The UISkillInfo container is then refreshed and _selectSkillSeq reset,
	/// whatever the result. The exception is a null UISkillInfo lookup, which returns before both.
	/// </summary>
	private void SuccessEvolveSkill(bool evolve)
	{
		if (evolve)
		{
			_evolveResultPopup.Enable(enable: true);
			CharacterSkill skill = SingletonBase<CharacterSkillManager>.Instance.GetSkill(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _selectSkillSeq);
			if (skill != null)
			{
				UIContainerRoot.PlayUISound(UIConstants.UISound.effect_success);
				_selectSkillCode = skill._Code;
				_evolveResultPopup.EvolveSkill(skill._Code);
				if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UISkillInfo.GetDefaultName()))
				{
					UISkillInfo uiSkillInfo = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UISkillInfo.GetDefaultName()) as UISkillInfo;
					if (null == uiSkillInfo)
					{
						return;
					}
					uiSkillInfo.CreateEffect();
					uiSkillInfo._particle.gameObject.SetActive(value: true);
					uiSkillInfo._particle.Play();
				}
			}
		}
		SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UISkillInfo.GetDefaultName());
		_selectSkillSeq = 0;
	}

	/// <summary>
	/// True while either sub-popup is active.
	/// </summary>
	public bool IsShowSubPopup()
	{
		if (_allPracticePopup != null && _allPracticePopup.GetActive())
		{
			return true;
		}
		if (_evolveResultPopup != null && _evolveResultPopup.GetActive())
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Closes both sub-popups, each only if it exists.
	/// </summary>
	public void CloseSubPopup()
	{
		if (_allPracticePopup != null)
		{
			_allPracticePopup.Close();
		}
		if (_evolveResultPopup != null)
		{
			_evolveResultPopup.Enable(enable: false);
		}
	}
}
