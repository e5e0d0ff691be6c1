/*
 * Hosts the rune screen's three tabs (equip, compose and design compose), each showing one
 * sub-panel parented under the background. Create builds the container, and Setup anchors it, sets
 * the tab labels and opens it. OpenProccess then closes the other sub-panels, creates the one for
 * the current open type and highlights its tab through SetMenu, which also swaps the frame image.
 * Tapping a tab does not switch panels here; it asks ContentsExcuteManager to run the matching
 * content. CloseProccess closes every sub-panel and the composing info popup, destroys the
 * container and notifies AlertManager for the rune composite alert type.
 */
using UnityEngine;

public class UIRuneRoot : UIContainerBase
{
	protected 	BTButton								_imgBg;
	protected 	SimpleSprite							_imgFrame;
	
	protected 	UIButton								_btnInfomation;
	protected 	SpriteText 								_txtInfomation;
	
	protected 	PackedSprite 							_imgEquip;	
	protected 	SpriteText 								_txtEquip;
	
	protected 	PackedSprite 							_imgCompose;		
	protected 	SpriteText 								_txtCompose;
	
	protected 	PackedSprite 							_imgDesignCompose;		
	protected 	SpriteText 								_txtDesignCompose;
	
	
	
	/// <summary>
	/// Holds one tab image and label per open type, indexed by the enum's integer value, which
	/// SetMenu relies on.
	/// </summary>
	private 	RuneConstant.RuneMenuInfo[]				runeMenuInfos;
	private 	RuneConstant.RuneOpenUIType				_RuneOpenUIType;
	

	
	
	private		UIRuneEquipInfo							_uiRuneEquipInfo 		= null;
	private		UIRuneCompose							_uiRuneCompose 			= null;
	private		UIRuneDesignCompose						_uiRuneDesignCompose	= null;
	
	/// <summary>
	/// Holds the composing info popup opened by the information button, so that the next tap can
	/// close it before opening a new one.
	/// </summary>
	private		UIRuneComposeInfo						uiRuneComposeInfo 		= null;
	
	public static string GetDefaultName()
	{
		return "UIRuneRoot";
	}

	protected override void SetActivatedInputBack() 
	{
		_IsActivatedInputBack = false;
	}
	
	public static UIRuneRoot Create(RuneConstant.RuneOpenUIType runeOpenUIType)
	{
		UIRuneRoot root = Create<UIRuneRoot>(GetDefaultName(), 351264, false);
		
		root.Setup(runeOpenUIType);
		
		return root;
	}
	
	protected override void SetChild() 
	{
		base.SetChild();
		
		_imgBg						= UIContainerRoot.FindChildComponent<BTButton>(transform, "_imgBg");
		_imgFrame					= UIContainerRoot.FindChildComponent<SimpleSprite>(_imgBg.transform, "_imgFrame");
		
		_btnInfomation 				= UIContainerRoot.AddInputDelegate<UIButton>(_imgBg.transform, "_btnInfomation", OnClickInfomation);
		_txtInfomation 				= UIContainerRoot.FindChildComponent<SpriteText>(_btnInfomation.transform, "_txtInfomation");
		
		_imgEquip 					= UIContainerRoot.FindChildComponent<PackedSprite>(_imgBg.transform, "_imgEquip");
		_txtEquip		 			= UIContainerRoot.FindChildComponent<SpriteText>(_imgEquip.transform, "_txtEquip");
		
		_imgCompose 				= UIContainerRoot.FindChildComponent<PackedSprite>(_imgBg.transform, "_imgCompose");
		_txtCompose 				= UIContainerRoot.FindChildComponent<SpriteText>(_imgCompose.transform, "_txtCompose");
		
		_imgDesignCompose 			= UIContainerRoot.FindChildComponent<PackedSprite>(_imgBg.transform, "_imgDesignCompose");
		_txtDesignCompose 			= UIContainerRoot.FindChildComponent<SpriteText>(_imgDesignCompose.transform, "_txtDesignCompose");
		
		// There are three entries, one per RuneOpenUIType value from 0 to 2. Child names are built
		// from the enum member's name, for example "_img", "_btn" and "_txt" followed by "Equip";
		// a value with no named member would turn into its digits, and the lookup would use those.
		runeMenuInfos = new RuneConstant.RuneMenuInfo[3];
		
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		for(int i = 0; i <  runeMenuInfos.Length; i++)
		{
			sb.Append("_img");
			sb.Append((RuneConstant.RuneOpenUIType)i);

			PackedSprite packedSprite	= UIContainerRoot.FindChildComponent<PackedSprite>(_imgBg.transform, sb.ToString());
			// Setting Length to zero reuses the builder for the next name instead of appending to
			// the previous one.
			sb.Length = 0;
			
			sb.Append("_btn");
			sb.Append((RuneConstant.RuneOpenUIType)i);
			
			// Every tab button shares OnClickRuneMenu, which tells them apart by object name, so
			// these built names must match its cases.
			UIButton btn				= UIContainerRoot.AddInputDelegate<UIButton>(packedSprite.transform, sb.ToString(), OnClickRuneMenu);

			sb.Length = 0;
			sb.Append("_txt");
			sb.Append((RuneConstant.RuneOpenUIType)i);
			
			SpriteText spriteText		= UIContainerRoot.FindChildComponent<SpriteText>(packedSprite.transform, sb.ToString());
			sb.Length = 0;
			
			runeMenuInfos[i]			= new RuneConstant.RuneMenuInfo(packedSprite, spriteText);
		}
	}
	
	public void Setup(RuneConstant.RuneOpenUIType runeOpenUIType)
	{
		_RuneOpenUIType = runeOpenUIType;
		
		// After anchoring lower left, the background is shifted by half its size scaled to the
		// screen, plus 5, so its corner sits just inside the anchor. For example, a height of 400
		// at ratio 1 moves it up by 205.
		SetAnchorPosition(UIConstants.Anchor.Lower_Left);
		
		float ratio_X = SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth / _standardScreenWidth;
		float ratio_Y = (SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight / 720f);
		
		_imgBg.transform.Translate((_imgBg.width * 0.5f) * ratio_X + 5 , (_imgBg.height * 0.5f) * ratio_Y + 5 , 0);
		
		_txtInfomation.Text		= LocalizationUtil.GetMent(920266403);
		_txtEquip.Text 			= LocalizationUtil.GetMent(920266002);
		_txtCompose.Text 		= LocalizationUtil.GetMent(920266401);
		_txtDesignCompose.Text 	= LocalizationUtil.GetMent(920266402);
		
		Open();
	}

	protected override void OpenProccess()
	{
		base.OpenProccess();
		
		// Only the sub-panels not being shown are closed; the shown one is created fresh and added
		// as a child of the background at its origin.
		switch (_RuneOpenUIType)
		{
			case RuneConstant.RuneOpenUIType.Equip:
			{
				if (_uiRuneCompose != null)
				{
					_uiRuneCompose.Close();
				}
				
				if(_uiRuneDesignCompose != null)
				{
					_uiRuneDesignCompose.Close();
				}

				_uiRuneEquipInfo = UIRuneEquipInfo.Create();
				_uiRuneEquipInfo.Setup();
				
				UIContainerRoot.AddChild(_imgBg.transform, _uiRuneEquipInfo.transform, Vector3.zero);
				
				UIContainerRoot.PlayClickAction(_imgEquip.transform);
				
				break;
			}
			case RuneConstant.RuneOpenUIType.Compose:
			{
				if (_uiRuneEquipInfo != null)
				{
					_uiRuneEquipInfo.Close();
				}
				
				if (_uiRuneDesignCompose != null)
				{
					_uiRuneDesignCompose.Close();
				}
				
				_uiRuneCompose = UIRuneCompose.Create();
				_uiRuneCompose.Setup();
				
				UIContainerRoot.AddChild(_imgBg.transform, _uiRuneCompose.transform, Vector3.zero);
				
				UIContainerRoot.PlayClickAction(_imgCompose.transform);
			
				break;
			}
			case RuneConstant.RuneOpenUIType.DesignCompose:
			{
				if (_uiRuneEquipInfo != null)
				{
					_uiRuneEquipInfo.Close();
				}
				
				if (_uiRuneCompose != null)
				{
					_uiRuneCompose.Close();
				}
				
				_uiRuneDesignCompose = UIRuneDesignCompose.Create();
				_uiRuneDesignCompose.Setup();
				
				UIContainerRoot.AddChild(_imgBg.transform, _uiRuneDesignCompose.transform, Vector3.zero);
				
				UIContainerRoot.PlayClickAction(_imgDesignCompose.transform);
				
				break;
			}
		}
		
		// This runs after the panel switch so that the tab highlight and the frame follow the same
		// open type.
		SetMenu(_RuneOpenUIType);
	}
	
	protected override void CloseProccess()
	{
		base.CloseProccess();
		
		if (uiRuneComposeInfo != null)
		{
			uiRuneComposeInfo.Close();
		}

		if (_uiRuneEquipInfo != null)
		{
			_uiRuneEquipInfo.Close();
		}

		if (_uiRuneCompose != null)
		{
			_uiRuneCompose.Close();
		}
		
		if (_uiRuneDesignCompose != null)
		{
			_uiRuneDesignCompose.Close();
		}

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
		
		// Passes the rune composite alert type to AlertManager's close handler once the container
		// is destroyed.
		SingletonGameObjectBase<AlertManager>.Instance.OnCloseContent(Constants.AlertType.RuneComposite);
	}
	
	private void SetMenu(RuneConstant.RuneOpenUIType runeOpenUIType)
	{
		// The enum value doubles as the array index, so the order of runeMenuInfos built in
		// SetChild must match the enum order.
		int selectMenuNumber = (int)runeOpenUIType;
		
		for(int i = 0; i < runeMenuInfos.Length; i++)
		{
			if (i == selectMenuNumber)
			{
				runeMenuInfos[i]._imgMenu.PlayAnim(RuneConstant.TapToggleType.Select.ToString());
				runeMenuInfos[i]._btnMenuText.SetColor(RuneConstant.RuneColorInfo._colorRuneSelect);	
			}
			else
			{
				runeMenuInfos[i]._imgMenu.PlayAnim(RuneConstant.TapToggleType.UnSelect.ToString());
				runeMenuInfos[i]._btnMenuText.SetColor(RuneConstant.RuneColorInfo._colorRuneUnSelect);	
			}
		}
		
		ChangeBackGround(runeOpenUIType);
	}
	
	private void ChangeBackGround(RuneConstant.RuneOpenUIType runeOpenUIType)
	{
		// Equip hides the information button and the other two types show it; each case picks its
		// own frame sprite id. A type outside these three keeps id 0 and leaves the button as it
		// was.
		int id = 0;
		switch (runeOpenUIType)
		{
			case RuneConstant.RuneOpenUIType.Equip:
			{
				_btnInfomation.gameObject.SetActive(false);
				id = 1255036;
				break;
			}
			case RuneConstant.RuneOpenUIType.Compose:
			case RuneConstant.RuneOpenUIType.DesignCompose:
			{
				_btnInfomation.gameObject.SetActive(true);
				id = 1255037;
				break;
			}
		}
		
		ChangeSimpleSprite(_imgFrame, id, 682, 415);
	}
	
	private void OnClickInfomation(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// Taps are ignored while RuneManager reports a touch on an equipped or inventory rune.
			if (SingletonBase<RuneManager>.Instance.IsTouchEquippedRune ||
				SingletonBase<RuneManager>.Instance.IsTouchInventoryRune)
			{
				return;
			}
			
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			
			// The previous info popup is closed before the next is created, so only the latest one
			// is held.
			if (uiRuneComposeInfo != null)
			{
				uiRuneComposeInfo.Close();
			}
			
			uiRuneComposeInfo = UIRuneComposeInfo.Create();
		}
	}
	
	private void OnClickRuneMenu(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (SingletonBase<RuneManager>.Instance.IsTouchEquippedRune ||
				SingletonBase<RuneManager>.Instance.IsTouchInventoryRune)
			{
				return;
			}
			
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic);
			
			// Names other than the three tab buttons fall through with no action, and this handler
			// never changes _RuneOpenUIType itself.
			switch (ptr.targetObj.name)
			{
				case "_btnEquip": 
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ManageRune);
					break;
		
				case "_btnCompose": 
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ComposeRune);
					break;
				
				case "_btnDesignCompose": 
					SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.DesignComposeRune);
					break;
			}
		}
	}
}
