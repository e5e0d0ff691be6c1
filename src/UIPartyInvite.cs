/*
 * Shows a panel listing the player's friends so one can be invited to a party. Create builds the
 * container in the Misc group and then calls Setup. Setup uses the child references bound in
 * SetChild to fill the header and the tip, and adds one slot per friend from the friend list
 * sorted by last packet time. It then runs a transform effect whose callback refreshes the
 * clipping of every slot. The close button and the back key share one close path that destroys the
 * container by its default name.
 */
using UnityEngine;
using static ProudNetClient;
using System.Collections.Generic;

public class UIPartyInvite : UIContainerBase
{
	protected BTButton _btnBg;
	protected UIButton _btnClose;
	protected SpriteText _txtFriendCount;
	protected SpriteText _txtFriend;
	protected BTButton _btnFriendListBg;
	protected UIScrollList _scrList;
	protected SpriteText _txtEmpty;
	protected SpriteText _txtTip;

	public static string GetDefaultName()
	{
		return "UIPartyInvite";
	}

	public static UIPartyInvite Create()
	{
		UIPartyInvite ui = UIContainerBase.Create<UIPartyInvite>(GetDefaultName(), UIGroupConstants.UIGroup.Misc);
		ui.Setup();

		return ui;
	}

	protected override void SetActivatedInputBack()
	{
		// Will Override (set _IsActivatedInputBack)
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		OnClickClose();
	}

	protected override void SetChild()
	{
		base.SetChild();

		_btnBg = UIContainerRoot.FindChildComponent<BTButton>(this.transform, "_btnBg");

		_btnClose = UIContainerRoot.AddInputDelegate<UIButton>(_btnBg.transform, "_btnClose", OnClickClose);
		_txtFriendCount = UIContainerRoot.FindChildComponent<SpriteText>(_btnBg.transform, "_txtFriendCount");
		_txtFriend = UIContainerRoot.FindChildComponent<SpriteText>(_btnBg.transform, "_txtFriend");

		_btnFriendListBg = UIContainerRoot.FindChildComponent<BTButton>(_btnBg.transform, "_btnFriendListBg");
		_scrList = UIContainerRoot.FindChildComponent<UIScrollList>(_btnFriendListBg.transform, "_scrList");

		_txtEmpty = UIContainerRoot.FindChildComponent<SpriteText>(_btnFriendListBg.transform, "_txtEmpty");

		_txtTip = UIContainerRoot.FindChildComponent<SpriteText>(_btnBg.transform, "_txtTip");
	}

	public void Setup()
	{
		_txtFriendCount.Text = string.Empty;
		_txtFriend.Text = LocalizationUtil.GetMent(920202501);
		// The tip template gets two values: the remaining AI invite count, and a data-table value
		// read as float and turned into an int by Convert.ToInt32, which rounds to nearest even
		// (2.5 gives 2, 3.5 gives 4).
		Constants.StringReplace strRep = new Constants.StringReplace(LocalizationUtil.GetMent(920202508), new string[]{ SingletonGameObjectBase<FriendManager>.Instance.AIInviteLeftCount.ToString(), System.Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800700401, "value")).ToString() });
		_txtTip.Text = strRep._NewText;

		List<FriendInfo> list = SingletonGameObjectBase<FriendManager>.Instance._MyFriendList.GetList(FriendListBase.SortType.LastPacektTime);
		for(int x = 0, length = list.Count;x < length;++x) {
			InsertSlot(list[x]);
		}
		// Text is "<items in the scroll list>/<friends>"; for example, 3 list items and 3 friends
		// give "3/3".
		_txtFriendCount.Text = _scrList.Count + "/" + list.Count;

		// The empty message is shown only when the scroll list holds no items, and is blanked
		// otherwise.
		_txtEmpty.Text = (_scrList.Count > 0) ? string.Empty : LocalizationUtil.GetMent(920202504);

		// RefreshClipedRect is handed to the effect as its callback, so each slot root can
		// recompute its clipped rect.
		UIContainerRoot.TransformEffect(_btnBg.transform, RefreshClipedRect);
	}

	public override void Refresh()
	{
		base.Refresh();

		// Only the tip text is rebuilt here, so the remaining invite count updates while the
		// friend slots stay as they are.
		Constants.StringReplace strRep = new Constants.StringReplace(LocalizationUtil.GetMent(920202508), new string[]{ SingletonGameObjectBase<FriendManager>.Instance.AIInviteLeftCount.ToString(), System.Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800700401, "value")).ToString() });
		_txtTip.Text = strRep._NewText;
	}

	private void InsertSlot(FriendInfo info)
	{
		// Each friend gets a new slot root in the scroll list, and the friend is placed into that
		// root's empty slot.
		UIPartyInviteSlotRoot uiSlotRoot = UIPartyInviteSlotRoot.Create(_scrList);
		UIPartyInviteSlotBase uiSlot = uiSlotRoot.GetEmptySlot();
		uiSlot.InsertUser(info);
	}

	protected void OnClickClose(ref POINTER_INFO ptr)
	{
		// Only a tap closes the panel; the other pointer events are ignored.
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			OnClickClose();
		}
	}

	private void OnClickClose()
	{
		// Both the button handler and OnInputBack end here, so the click animation and the sound
		// also play for the back key.
		UIContainerRoot.PlayClickAction(_btnClose.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(GetDefaultName());
	}
	
	// Effect Callback
	private void RefreshClipedRect()
	{
		int count = _scrList.Count;
		for(int x = 0;x < count;++x) {
			_scrList.GetItem(x).gameObject.GetComponent<UIPartyInviteSlotRoot>().RefreshClipedRect();
		}
	}
}
