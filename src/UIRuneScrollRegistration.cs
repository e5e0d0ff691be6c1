/*
 * Lists the design scrolls available for one design type in a centred popup. Create builds the
 * container, and Setup sets the title and a prompt text chosen by type. Setup then clears the
 * scroll list, adds one slot root per scroll returned by RuneManager, fills that root's empty slot
 * with the scroll and the type, and opens the popup. A tap on the close button closes it,
 * CloseProccess destroys the container, and the back input stays inactive.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIRuneScrollRegistration : UIContainerBase
{
	protected	BTButton						_btnOutBg;
	protected	UIButton						_btnClose;
	protected	BTButton						_btnScrollBg;
	protected 	UIScrollList					_srcList;
	protected	SpriteText						_txtPopup;
	protected	BTButton						_btnPopup;
	protected	SpriteText						_txtTitle;

	
	public static string GetDefaultName()
	{
		return "UIRuneScrollRegistration";
	}

	protected override void SetActivatedInputBack() 
	{
		_IsActivatedInputBack = false;
	}
	
	public static UIRuneScrollRegistration Create(RuneConstant.RuneDesignType runeDesignType)
	{
		UIRuneScrollRegistration root = Create<UIRuneScrollRegistration>(GetDefaultName(), 351270, false);
		root.Setup(runeDesignType);
		return root;
	}
	
	protected override void SetChild()
	{
		base.SetChild();

		_btnOutBg 		= UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnOutBg");
		_btnClose 		= UIContainerRoot.AddInputDelegate<UIButton>(_btnOutBg.transform, "_btnClose", OnClickClose);
		
		_btnScrollBg 	= UIContainerRoot.FindChildComponent<BTButton>(_btnOutBg.transform, "_btnScrollBg");
		_srcList		= UIContainerRoot.FindChildComponent<UIScrollList>(_btnScrollBg.transform, "_srcList");
		
		_btnPopup		= UIContainerRoot.FindChildComponent<BTButton>(_btnOutBg.transform, "_btnPopup");
		_txtPopup		= UIContainerRoot.FindChildComponent<SpriteText>(_btnPopup.transform, "_txtPopup");

		_txtTitle 		= UIContainerRoot.FindChildComponent<SpriteText>(_btnOutBg.transform, "_txtTitle");
	}
	
	public void Setup(RuneConstant.RuneDesignType runeDesignType)
	{
		SetAnchorPosition(UIConstants.Anchor.Middle_Center);
		
		switch (runeDesignType)
		{
			// A design type outside these three leaves the prompt text as it was.
			case RuneConstant.RuneDesignType.DesignAdvancement: _txtPopup.Text = LocalizationUtil.GetMent(920266602); break;
			case RuneConstant.RuneDesignType.DesignOption: _txtPopup.Text = LocalizationUtil.GetMent(920266603); break;
			case RuneConstant.RuneDesignType.DesignShape: _txtPopup.Text = LocalizationUtil.GetMent(920266604); break;
		}
		
		_txtTitle.Text = LocalizationUtil.GetMent(920266601);

		// Clearing first stops rows from an earlier Setup staying alongside the new list.
		_srcList.ClearList(true);
		
		List<ItemTableInfo> runeScrolls = SingletonBase<RuneManager>.Instance.GetDesignScrollList(runeDesignType);
		// Each scroll gets a row root of its own, and the same design type is passed to every
		// slot.
		for (int i = 0; i < runeScrolls.Count; i++)
		{
			UIRuneScrollSlotRoot root = UIRuneScrollSlotRoot.Create(_srcList);
			
			UIRuneScrollSlotBase slotBase = root.GetEmptySlot();
			slotBase.InsertSlot(runeScrolls[i], runeDesignType);
		}
		
		Open();
	}
	
	private void OnClickClose(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// Other input targets are released and the click action and sound play before Close
			// runs.
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic);
			Close();
		}
	}
	
	protected override void CloseProccess()
	{
		base.CloseProccess();
		
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}
}
