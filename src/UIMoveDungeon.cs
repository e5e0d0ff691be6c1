/*
 * Shows a popup listing up to five quick-move destinations read from an item's table entry, then
 * moves the player to the chosen one. Setup fills the texts, creates one UIBtnMoveDungeon per
 * destination code, and opens the popup with Ok disabled. SetSelectImage records the chosen index,
 * highlights that entry, and enables Ok only for an unlocked one. OnClickOk closes the popup and
 * then either runs a content entry through ContentsExcuteManager or opens the world map at a
 * stage. Cancel, close and the back key only close the popup, and CloseProccess destroys the
 * container.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMoveDungeon : UIContainerBase
{
	public enum eQUICK_MOVE_TYPE
	{
		SHOP				= 920206005,	// Store
		PVP_ADV				= 920206006,	// Arena(Advance)
		PVP_PLU				= 920206007,	// Arena(Plunder)
		SHOP_ALCHEMY		= 920206008,	// Alchemy Store
		SHOP_GUILD	= 920206009,	// Grow Undead Store
		DUNGEON_DOW			= 920206010,	// DOW
		SHOP_LUXURY			= 920206011,	// Luxury Store
	}

	// 전용 변수.
	protected UIButton _btnOutRange = null;
	
	protected BTButton _btnMoveDungeonBg = null;
	
	protected UIButton _btnCancel = null;
	protected SpriteText _txtCancel = null;
	
	protected UIButton _btnOk = null;
	protected SpriteText _txtOk = null;

	protected BTButton _btnAreaBg = null;
	protected PackedSprite _imgTxtBg = null;
	protected SpriteText _txtAreaList = null;
	
	protected SpriteText _txtMoveDungeon = null;
	protected UIButton _btnClose = null;

    /// <summary>
    /// Defaults to 0, so OnClickOk relies on the entry's _isSelected flag to tell whether anything
    /// was picked.
    /// </summary>
    protected int _selectedIndex;

    /// <summary>
    /// Caps the entries read from the item: DirectMoveCode is asked for slots 1 to 5.
    /// </summary>
    private readonly int QUICK_MOVE_MAX = 5;

    protected List<UIBtnMoveDungeon> _quickMoveList = new List<UIBtnMoveDungeon>();

    #region container function.

    // container 반환.
    public static string GetDefaultName()
    {
        string defaultName = "UIMoveDungeon";
        return defaultName;
    }

    // stage 초기화.
    public static UIMoveDungeon Create(int itemCode, int titleCode = 920206001)
    {
        UIMoveDungeon uiBase = UIContainerBase.Create<UIMoveDungeon>(GetDefaultName(), 351143);
        uiBase.Setup(itemCode, titleCode);
        return uiBase;
    }

    // 기본 back key 스택 사용여부 필터.
    protected override void SetActivatedInputBack()
    {
        this._IsActivatedInputBack = true;
    }

    /// <summary>
    /// The back key behaves like Cancel, playing the sound and then closing.
    /// </summary>
    public override void OnInputBack()
    {
        this.OnClickCancel();
    }

	// 닫기 처리.
	protected override void CloseProccess()
	{
		base.CloseProccess();
		
		// 컨테이너 삭제.
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(this._name);
	}
	// 구성원 셋팅.
	protected override void SetChild()
	{
		base.SetChild();
		
		this._btnOutRange = UIContainerRoot.FindChildComponent<UIButton>(this.transform, "_btnOutRange");
		this._btnMoveDungeonBg = UIContainerRoot.FindChildComponent<BTButton>(this.transform, "_btnMoveDungeonBg");
		
		this._btnCancel = UIContainerRoot.AddInputDelegate<UIButton>(this._btnMoveDungeonBg.transform, 
																				"_btnCancel",
																				this.OnClickCancel);
		this._txtCancel = UIContainerRoot.FindChildComponent<SpriteText>(this._btnCancel.transform, "_txtCancel");
		
		this._btnOk = UIContainerRoot.AddInputDelegate<UIButton>(this._btnMoveDungeonBg.transform, 
															  "_btnOk",
															   this.OnClickOk);
		this._txtOk = UIContainerRoot.FindChildComponent<SpriteText>(this._btnOk.transform, "_txtOk");
		
		this._btnAreaBg = UIContainerRoot.FindChildComponent<BTButton>(this._btnMoveDungeonBg.transform, "_btnAreaBg");
		this._imgTxtBg = UIContainerRoot.FindChildComponent<PackedSprite>(this._btnAreaBg.transform, "_imgTxtBg");
		this._txtAreaList = UIContainerRoot.FindChildComponent<SpriteText>(this._imgTxtBg.transform, "_txtAreaList");
		
		this._txtMoveDungeon = UIContainerRoot.FindChildComponent<SpriteText>(this._btnMoveDungeonBg.transform, "_txtMoveDungeon");
		
		this._btnClose = UIContainerRoot.AddInputDelegate<UIButton>(this._btnMoveDungeonBg.transform, 
															  		"_btnClose",
															   		this.OnClickClose);
	}
	#endregion
	
	#region child function.
	
	// 초기화.
	public void Setup(int itemCode, int titleCode)
	{
		this._txtMoveDungeon.Text = LocalizationUtil.GetMent(titleCode);
		this._txtAreaList.Text = LocalizationUtil.GetMent(920206002);
		
		this._txtOk.Text = LocalizationUtil.GetMent(920206003);
		this._txtCancel.Text = LocalizationUtil.GetMent(920206004);
		
		int stageCode;
		bool isLocked = false;

		for (int i = 0; i < this.QUICK_MOVE_MAX; i++)
		{
            // Slots are 1-based, and the first code of 0 or less ends the list, so later slots are
            // not read.
            stageCode = ItemTableInfo.GetItemInfo(itemCode).DirectMoveCode(i+1);
			if(stageCode <= 0)
				break;
			
			isLocked = false;
			// Codes in 830110001 to 830110059 are content entries that are never locked; any other
			// code is a stage locked until it is cleared or unlocked.
			if (stageCode < 830110001 || stageCode > 830110059)	// 일반 스테이지.
			{
				StageInfo stageInfo = SingletonGameObjectBase<StageManager>.Instance.FindStageClearInfo(stageCode);
				// A stage counts as locked only when it has no clear record and is also missing
				// from the unlocked set.
				isLocked = stageInfo == null && SingletonGameObjectBase<StageManager>.Instance.IsExistUnlockStage(stageCode) == false ? true : false;
			}
			
			// Index i matches the entry's position in _quickMoveList, which SetSelectImage and
			// OnClickOk index into.
			this._quickMoveList.Add(UIBtnMoveDungeon.Create( i,	// index
									    			 		 stageCode, // 씬코드
									    			 		  isLocked, 	// 잠결여부.
									    			  		 this,
									    					 this._btnAreaBg.transform));
		}
		
		// Ok stays off until an unlocked entry is selected.
		this._btnOk.controlIsEnabled = false;
		
		Open();
		TransformEffect(this.transform);
	}
	
	// 이동 던전 선택.
	public void SetSelectImage(int index)
	{
		this._selectedIndex = index;
		
		// An out-of-range index is still stored but changes no highlight and no Ok state.
		int count = this._quickMoveList.Count;
		if(count > index)
		{
			for (int i = 0; i < count; ++i)
			{
				if(i == index)
				{
					this._quickMoveList[i].SetSelectImage(true);
					// The Ok button's state follows the selected entry's lock flag.
					this._btnOk.controlIsEnabled = !this._quickMoveList[i]._isLocked;
				}
				else
				{
					this._quickMoveList[i].SetSelectImage(false);
				}
				this._quickMoveList[i].SetSelectImage(i == index);
			}
		}
	}
	
	protected void OnClickCancel(ref POINTER_INFO ptr)
	{
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP ) return;
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id); // 나머지 버튼 릴리즈 처리. select된 상태면 ...
		
		OnClickCancel();
	}
	
	private void OnClickCancel()
	{
		PlayUISound(UIConstants.UISound.button_basic);
		Close();
	}

	protected void OnClickOk(ref POINTER_INFO ptr)
	{
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP ) return;
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id); // 나머지 버튼 릴리즈 처리. select된 상태면 ...
		
		if(_selectedIndex < 0)
			return; 

        // Stops a confirm when no entry was picked or the picked entry is locked.
        if (!_quickMoveList[_selectedIndex]._isSelected || _quickMoveList[_selectedIndex]._isLocked)
            return; 


        PlayUISound(UIConstants.UISound.button_basic);

        // The popup closes before the move starts.
        Close();

        // 아이템 상자 퀵이동-> 상점,pvp,지하미궁,yellow,pink,luxury,alchemist,grow

        int areacode = _quickMoveList[_selectedIndex]._areaCode;

        

        // Content range here reaches 830110059, the same as the lock check in Setup; codes in it
        // are cast straight to ContentsType.
        if (areacode >= 830110001 && areacode <= 830110059)
        {
            // The area code itself is used as the ContentsType value.
            ContentsExcuteManager.ContentsType contents = (ContentsExcuteManager.ContentsType)_quickMoveList[_selectedIndex]._areaCode;

            SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(contents);
        }
        else
        {
            // 현재 월드맵창이 있다면 일단 닫고 시작.
            if (SingletonGameObjectBase<UIControlManager>.Instance.RemoveBackStepUI(UIWorldmap.GetDefaultName()) == true)
            {
                SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIWorldmap.GetDefaultName());
            }

            SingletonGameObjectBase<StageManager>.Instance.OpenWorldMap(_quickMoveList[_selectedIndex]._areaCode);
        }
	}
	
	protected void OnClickClose(ref POINTER_INFO ptr)
	{
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP ) return;
		// Close plays the return sound, while Cancel and Ok play the basic sound.
		PlayUISound(UIConstants.UISound.button_return);
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id); // 나머지 버튼 릴리즈 처리. select된 상태면 ...
        
		Close();  
	}

	#endregion
}
