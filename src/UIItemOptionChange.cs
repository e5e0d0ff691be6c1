/*
 * Runs the equipment option-change screen: the player picks an equipment item from an embedded
 * bag, sees its name, main stat, option list and material cost, may lock options, and requests a
 * reroll. Create calls Initialize, which opens the screen, builds the title bar and bag, and
 * registers CmdSelectedItem. A serial or a bag pick goes through SetData to fill the target group,
 * option list, cost and preview lines. The change button checks cost through the item manager's
 * controller, then sends five lock flags. OptionChangeComplete refreshes the screen and fills a
 * reused result popup whose lock toggles flow back into _optionList.
 */
using UIEquip;
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class UIItemOptionChange : UIContainerBase
{
	/// <summary>
	/// Created once in Initialize and closed in CloseProccess together with this screen.
	/// </summary>
	private UICommonBase _commonTitle = null;
	private UIBag _uiInven		= null;
	private UIButton _btnChange	= null;

	private UIButton _btnOptPreview 		= null;
	private UIButton _btnOptPreviewClose 	= null;

	private UIText _txtMatNeedCount		= null;
	private UIText _txtMatCurCount		= null;
	private UIText _txtGoldNeedCount	= null;
	private UIText _txtGoldCurCount	    = null;
	/// <summary>
	/// A struct held in a field, so the member assignments in SetChild write into this stored copy;
	/// _uiItem._item is the current target that refresh and send read.
	/// </summary>
	private UIItemOptionChange.GroupTarget _groupTarget;

	private UIOptionListContainer _optionList;
	/// <summary>
	/// Indexed by eGROUP_OPTION_NOTICE; EnableNoticeGroup keeps exactly one entry active.
	/// </summary>
	private Transform[] _groupNotice	= null;
	private UIItemOptionChangeResult _resultPopup	= null;

	/// <summary>
	/// Holds the item looked up by serial in SetData(string).
	/// </summary>
	private EquipmentItem initItem = null;
	/// <summary>
	/// Both counts are cached by SetNeedItem on every call.
	/// </summary>
	private int _curMatItemCount = 0;
	private int _needMatItemCount = 0;

	/// <summary>
	/// MAX is the entry count and sizes _groupNotice, so new groups go before it.
	/// </summary>
	public enum eGROUP_OPTION_NOTICE
	{
		PREVIEW,
		DESC,

		MAX,
	}

	public enum eNEEDITEM_COND
	{
		MAT,
		GOLD,

		MAX,
	}

	/// <summary>
	/// Number of preview text lines looked up, named "_txtOption_0" through "_txtOption_11".
	/// </summary>
	public readonly int OPTION_LIST_MAX = 12; 
	/// <summary>
	/// Distinct description codes for the preview, in order of first appearance; rebuilt on each
	/// SetPreviewOptionList.
	/// </summary>
	private List<int> _list_option_codes = new List<int>();
	private List<UIText> _list_option_ui = new List<UIText>();

	public static string GetDefaultName()
	{
		return "UIItemOptionChange";
	}

	// 스태틱 스폰 함수
	public static UIItemOptionChange Create(string serial)
	{
		UIItemOptionChange uiContainer = UIContainerBase.Create<UIItemOptionChange>(GetDefaultName(), UIConstants.eDepth.AgitPopup, false);
		
		// The container is opened and loaded with the given item only after creation.
		uiContainer.Initialize(serial);
		
		return uiContainer;
	}
	
	// Back 버튼 재정의
	protected override void SetActivatedInputBack()
	{
		// Enables back input; OnInputBack then closes the screen.
		_IsActivatedInputBack = true;
	}
	
	public override void OnInputBack()
	{
		Close();
	}

	#region Unity or Override Method
	protected override void _Awake()
	{
		BackStepUI();
	}
		
	public override void Refresh()
	{
		// Hidden screens skip refreshing; RefreshUI itself also returns while no target is set.
		if(this.transform.gameObject.activeInHierarchy == false)
			return;
		
		RefreshUI();
	}
	
	protected override void CloseProccess()
	{
		base.CloseProccess();

		if(_commonTitle != null) _commonTitle.Close();
		
		// The container is destroyed by name, then the character state UI is refreshed.
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
		SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICharacterState.GetDefaultName());
	}

	protected override void SetChild()
	{
		base.SetChild();

		// Every lookup below is relative to the "_imgBG" child.
		Transform imgBg	= UIContainerRoot.FindChildComponent<BTButton>(this.transform, "_imgBG").transform;

		_btnChange = UIContainerRoot.AddInputDelegate<UIButton>(imgBg, "_btnChange", OnClickOptionChange);

		_groupTarget = new UIItemOptionChange.GroupTarget();
		_groupTarget._transform = UIContainerRoot.FindChildComponent<Transform>(imgBg, "_groupTarget");
		_groupTarget._txtOptChange = UIContainerRoot.FindChildComponent<UIText>(_groupTarget._transform, "_txtChangeCountName");
		_groupTarget._txtStatus = UIContainerRoot.FindChildComponent<UIText>(_groupTarget._transform, "_txtStatusName");
		// The status value text is a child of the status label, not of the group.
		_groupTarget._txtStatusValue = UIContainerRoot.FindChildComponent<UIText>( _groupTarget._txtStatus.transform, "_txtValue");
		// targetItem1 is reused: first the name background, then the slot that hosts the UIItem.
		Transform targetItem1 = UIContainerRoot.FindChildComponent<PackedSprite>( _groupTarget._transform, "_imgNameBG").transform;
		_groupTarget._txtName = UIContainerRoot.FindChildComponent<UIText>(targetItem1, "_txtName");
		targetItem1 = UIContainerRoot.FindChildComponent<Transform>(_groupTarget._transform, "_targetItem");
		_groupTarget._uiItem = UIItem.Create(targetItem1);
		
		Transform targetItem2 = UIContainerRoot.FindChildComponent<Transform>(_groupTarget._transform, "_posOptionList");
		_optionList = UIOptionListContainer.Create(targetItem2, new Vector2(0f, 0f));

		Transform groupNeedItem = UIContainerRoot.FindChildComponent<Transform>(imgBg, "_groupNeedItem");
		Transform itemGold = UIContainerRoot.FindChildComponent<BTButton>(groupNeedItem, "_imgGoldBG").transform;
		_txtGoldNeedCount = UIContainerRoot.FindChildComponent<UIText>(itemGold, "_txtNeedValue");
		_txtGoldCurCount = UIContainerRoot.FindChildComponent<UIText>(itemGold, "_txtCurValue");
		
		Transform itemMat = UIContainerRoot.FindChildComponent<BTButton>(groupNeedItem, "_imgMaterialBG").transform;
		_txtMatNeedCount = UIContainerRoot.FindChildComponent<UIText>(itemMat, "_txtNeedValue");
		_txtMatCurCount = UIContainerRoot.FindChildComponent<UIText>(itemMat, "_txtCurValue");

		// Sized by MAX; DESC is filled first because the preview button lives inside the
		// description group.
		_groupNotice = new Transform[(int)eGROUP_OPTION_NOTICE.MAX];

		Transform group = UIContainerRoot.FindChildComponent<Transform>(imgBg, "_groupNotice");
		int noticeType = (int)eGROUP_OPTION_NOTICE.DESC;
		_groupNotice[noticeType] = UIContainerRoot.FindChildComponent<Transform>(group, "_groupDesc");



		// The preview button sits in DESC and the close button in PREVIEW, so each tap swaps which
		// group shows.
		_btnOptPreview = UIContainerRoot.SetInputDelegate<UIButton>(_groupNotice[noticeType], "_btnOptionPreview", OnclickOptionPreview);
		noticeType = (int)eGROUP_OPTION_NOTICE.PREVIEW;
		_groupNotice[noticeType] = UIContainerRoot.FindChildComponent<Transform>(group, "_groupOptionPreview");

		_btnOptPreviewClose = UIContainerRoot.SetInputDelegate<UIButton>(_groupNotice[noticeType], "_btnClose", OnclickOptionPreviewClose);

		// The preview group must hold all twelve "_txtOption_i" children.
		for(int i = 0; i < OPTION_LIST_MAX; ++i)
		{
			_list_option_ui.Add(UIContainerRoot.FindChildComponent<UIText>(_groupNotice[noticeType], "_txtOption_"+i));
		}
	}
	#endregion Unity or Override Method

	/// <summary>
	/// Puts the screen in its no-target state: change disabled, texts emptied, slot cleared, option
	/// list disabled, preview hidden and description shown.
	/// </summary>
	public void Reset()
	{
		_btnChange.controlIsEnabled = false;

		_groupTarget._txtStatus.Text 		= string.Empty;
		_groupTarget._txtStatusValue.Text 	= string.Empty;
		_groupTarget._txtName.Text 			= string.Empty;

		_groupTarget._uiItem.Clear();
		_groupTarget._uiItem.SetSlot(true);

		if(_optionList != null)
		{
			_optionList.Disable();
		}
		
		// 재료 및 금화 초기화
		SetNeedItem(null);
		
		// With a null target SetNeedItem shows the owned material count against a need of 0.
		ResetPreviewOptionList();
		EnableNoticeGroup(eGROUP_OPTION_NOTICE.DESC);
	}

	public void Initialize(string serial)
	{
		Open();
		if (_commonTitle == null)
			_commonTitle = UICommonBase.Create(UIConstants.TitleUI.UIItemOptionChange, UIConstants.Property.Gold, UIConstants.Property.Gem);

		_uiInven = UIBag.Create(this.transform, UIBag.BagState.UIItemOptionChange, InventoryCategory.Equip);
		_uiInven.ChangeTab(InventoryCategory.Equip, false);
		_uiInven.SetCmdSelectedItem(CmdSelectedItem);
		
		// An empty serial leaves nothing selected; the player then picks through CmdSelectedItem.
		if(serial.Length <= 0) return ;
		
		_uiInven.SetCurItem(serial);
		
		SetData(serial);

		EnableNoticeGroup(eGROUP_OPTION_NOTICE.DESC);
	}

	/// <summary>
	/// 아이템 목표  설정
	/// </summary>
	private void SetData(string serial)
	{
		// A missing item or one that is not EquipmentItem yields null, and SetData then resets the
		// screen.
		initItem = SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, serial) as EquipmentItem;
		SetData(initItem);
	}

	/// <summary>
	/// SetOptionList must run before SetNeedItem, because the cost is computed from
	/// _optionList.GetLockCount().
	/// </summary>
	private void SetData(EquipmentItem target)
	{
		if( ReferenceEquals(target, null) )
		{
			Reset();
			return;
		}

		// Set Target
		SetTarget(target);

		// 옵션 정보 셋팅
		SetOptionList(target);
			
		// 필요 재료 셋팅
		SetNeedItem(target);

		SetPreviewOptionList(target);
	}

	private void SetTarget(EquipmentItem target)
	{
		if( ReferenceEquals(target, null) )
			return;

		_groupTarget._uiItem.SetData(target);
		_groupTarget._txtName.SetColor(target._ItemTableInfo.GradeColor());
		_groupTarget._txtName.Text = string.Format("{0}+{1}", target._ItemTableInfo.ItemName, target._EnchantLevel);
		
		// set state
		bool is_weapon = target._ItemTableInfo.StatusCode == ObjectStatusType.Weapon_AtkBasic;
		// Weapons show the localized label for the first code and an offense range "min ~ max";
		// every other item shows its defense.
		int status_name_code = is_weapon == true ? 920204101 : 920204103;
		_groupTarget._txtStatus.Text = LocalizationUtil.GetMent(status_name_code);
		
		if(is_weapon)
		{
			_groupTarget._txtStatusValue.Text = target._OffenseMin + " ~ " + target._OffenseMax;
		}
		else
		{
			_groupTarget._txtStatusValue.Text = target._Defense.ToString();
		}
		
		string change_count_text = LocalizationUtil.GetMent(920245105);
		// The change count is inserted into the localized template.
		_groupTarget._txtOptChange.Text = GameUtil.InsertName(change_count_text, new string[]{target._optionChangeCount.ToString()} );
	}

	private void SetPreviewOptionList(EquipmentItem target)
	{
		ResetPreviewOptionList();
		
		if(target == null)
		{
			return;
		}

		int[] optionGruopCode = target._ItemTableInfo.OptionGroupCodes;
		// Options are not read when the item has no option group codes.
		if(optionGruopCode.Length <= 0)	return;

		int value;
		for(int i = 0; i < optionGruopCode.Length; ++i)
		{
			// The first non-positive code ends the list; entries after it are ignored.
			if(optionGruopCode[i] <= 0) break;
			
			// Each group adds up to two description codes, skipping zero and duplicates. Groups
			// [A, B, 0, C] with A giving (5, 7) and B giving (7, 0) yield [5, 7]; C is never read.
			value = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(optionGruopCode[i], "description_code");
			if(value > 0 && !_list_option_codes.Contains(value))
			{
				_list_option_codes.Add(value);
			}

			value = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(optionGruopCode[i], "description2_code");
			if(value > 0 && !_list_option_codes.Contains(value))
			{
				_list_option_codes.Add(value);
			}
		}

		int count = _list_option_codes.Count;

		// Lines past the code count stay hidden; codes past the twelfth have no line.
		for(int i = 0; i < _list_option_ui.Count; ++i)
		{
			if(i >= count)
			{
				_list_option_ui[i].gameObject.SetActive(false);
				
				continue;
			}
			
			_list_option_ui[i].Text = LocalizationUtil.GetMent(_list_option_codes[i]);
			_list_option_ui[i].gameObject.SetActive(true);
		}
	}

	private void ResetPreviewOptionList()
	{
		_list_option_codes.Clear();
		
		// Runs before SetChild fills the list too, so an empty list simply skips the loop.
		if(_list_option_ui == null) return;
		
		for(int i = 0; i < _list_option_ui.Count; ++i)
		{
			_list_option_ui[i].gameObject.SetActive(false);
		}
	}

	private void SetOptionList(EquipmentItem target)
	{
		if(target == null)
		{
			return;
		}
		
		// The list's SetData reports whether a change is allowed, which drives both buttons.
		bool changeAble = _optionList.SetData(target, true);

		SetOptionChangeState(changeAble);
	}
	
	private void SetOptionChangeState(bool changeAble)
	{
		_btnChange.controlIsEnabled = changeAble;
		_btnOptPreview.controlIsEnabled = changeAble;
		// A blocked item returns to the description group and shows a warning.
		if(changeAble == false)
		{
			EnableNoticeGroup(eGROUP_OPTION_NOTICE.DESC);
			UISystemFadeOutPopUp.Warning(920845012);
		}
	}
	
	private void SetNeedItem(EquipmentItem target)
	{

		ItemBase mat = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, EquipOptionChangeController.OPTION_CHANGE_MAT);
		int curMat = 0;
		int needMat = 0;
			
		if(target != null)
		{
			needMat = 1;

			// The material need doubles per locked option, starting at 1: 0 locks need 1, 2 need
			// 4, 3 need 8.
			for(int i = 0; i < _optionList.GetLockCount(); ++i)
			{
				needMat = needMat * 2;
			}
		}

		// No material in the inventory counts as 0 owned.
		if(mat != null)
		{
			curMat = mat._Amount;
		}

		_curMatItemCount = curMat;
		_needMatItemCount = needMat;
	
		float rColor = 0f;
		float gColor = 217f;
		float bColor = 61f;
		
		// The owned count shows green when enough and red when short; owning 3 against 4 shows a
		// red "3" and "/ 4".
		if(curMat < needMat)
		{
			rColor = 255f;
			gColor = 0f;
			bColor = 0f;
		}

		_txtMatCurCount.SetFontColor(rColor, gColor, bColor, 255f);
		_txtMatCurCount.Text = curMat.ToString();
		_txtMatNeedCount.Text = "/ " + needMat;
	}

	private void EnableNoticeGroup(eGROUP_OPTION_NOTICE t)
	{
		int cnt = (int)eGROUP_OPTION_NOTICE.MAX;
		for(int i = 0; i < cnt; ++i)
		{
			if( (int)t == i )
			{
				_groupNotice[i].gameObject.SetActive(true);
			}
			else
			{
				_groupNotice[i].gameObject.SetActive(false);
			}
		}
	}

	private void OnClickOptionChange(ref POINTER_INFO ptr)
	{
		// Only PRESS is handled here, while the preview buttons react to TAP.
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.PRESS) return;
		
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		// 비용 체크
		
		bool check = SingletonBase<ItemManager>.Instance._EquipOptionChangeController.CheckCondition(_groupTarget._uiItem._item as EquipmentItem, _optionList.GetLockCount(), CmdSendOptionChange);
		
		if(check == false)
		{
			return;
		}

		CmdSendOptionChange();
	}

	private void CmdSendOptionChange()
	{
		// 전송
		SingletonBase<ItemManager>.Instance._EquipOptionChangeController.SendOptionChange(
			_groupTarget._uiItem._item._ItemIdx, 
			_optionList.IsLock(0),
			_optionList.IsLock(1),
			_optionList.IsLock(2),
			_optionList.IsLock(3),
			_optionList.IsLock(4));
	}

	/// <summary>
	/// Called with the changed item; nothing happens without a current target or a result.
	/// </summary>
	public void OptionChangeComplete(EquipmentItem optionEquipmentItem)
	{
		if(_groupTarget._uiItem._item == null || optionEquipmentItem == null)	return ;


		// The clone is taken before RefreshUI replaces the slot's item, so the popup keeps the
		// earlier object's data.
		EquipmentItem targetClone = _groupTarget._uiItem._item.Clone() as EquipmentItem;

		// 기존 UI 갱신
		RefreshUI(false);


		// The popup is created once and reused; the lock callback is registered only then.
		if(_resultPopup == null)
		{
			_resultPopup = UIItemOptionChangeResult.Create();
			_resultPopup.CmdOptionLockStateNoti(CmdOptionLockStateNoti);
		}
		// TARGET is set with isInit so the popup records it, the locks are copied from this
		// screen, then RESULT is filled.
		_resultPopup.SetData(UIItemOptionChangeResult.eGROUP.TARGET, targetClone, true);
		_resultPopup.CloneLockState(this._optionList);

		_resultPopup.SetData(UIItemOptionChangeResult.eGROUP.RESULT, optionEquipmentItem);
	}

	private void CmdOptionLockStateNoti(int idx, bool islock)
	{
		// The popup's lock state is mirrored here; UnLock takes the inverse of the lock flag.
		_optionList.UnLock(idx, !islock);
	}

	/// <summary>
	/// Re-fetches the target by serial so the display follows the inventory; if the item is gone
	/// the screen resets.
	/// </summary>
	public void RefreshUI(bool refreshOption = true)
	{
		if(_groupTarget._uiItem._item == null)
			return;

		EquipmentItem target = SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _groupTarget._uiItem._item._ItemSerialCode) as EquipmentItem;

		if(target == null)
		{
			Reset();
			return;
		}

		// Set Target
		SetTarget(target);
		
		// 옵션 정보 셋팅
		if(refreshOption)
			_optionList.RefreshOption(target);
		
		// 필요 재료 셋팅
		SetNeedItem(target);

		SetPreviewOptionList(target);
	}

	/// <summary>
	/// Bag callback: only items with SortType 1 are accepted, and picks are ignored while the
	/// screen is hidden.
	/// </summary>
	private void CmdSelectedItem(ItemBase item)
	{
		// 옵션 변경에선 장비 템만 선택가능하다.
		if(item == null) return;
		if(this.transform.gameObject.activeInHierarchy == false) return;
		if(item._ItemTableInfo.SortType != 1) return;

		SetData(item as EquipmentItem);
	}


	/// <summary>
	/// A tap shows the option preview group in place of the description.
	/// </summary>
	private void OnclickOptionPreview(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

		EnableNoticeGroup(eGROUP_OPTION_NOTICE.PREVIEW);
	}
	
	private void OnclickOptionPreviewClose(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
		
		EnableNoticeGroup(eGROUP_OPTION_NOTICE.DESC);
	}

	public struct GroupTarget
	{
		public Transform _transform;
		
		public UIText _txtName;

		public UIText _txtStatus;

		public UIText _txtStatusValue;
		
		public UIText _txtOptChange;

		public UIItem _uiItem;
	}
}
