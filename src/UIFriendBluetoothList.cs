/*
 * Shows nearby players found over Bluetooth in a popup list. SetUp shows the empty notice and
 * opens the popup. Refresh runs at once, or on the next OnEnable if the popup is inactive. It
 * clears the list and asks FriendManager for an update, and the callback adds one slot per entry
 * of the Bluetooth find list. Closing stops the nearby search before the container is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Fabric;
using Holoville.HOTween;


public class UIFriendBluetoothList : UIContainerBase
{
	Transform _uiRoot;
	PackedSprite _imgBg;

	UIText _txtNobodyNotice;
	UIScrollListEx _scrList;
	BTButton _imgBgPopup;
	UIButton _btnClose;

	public bool _isRefresh;

	public static string GetDefaultName()
	{
		return "UIFriendBluetoothList";
	}

	public static UIFriendBluetoothList Create()
	{
		UIFriendBluetoothList result = UIContainerBase.Create<UIFriendBluetoothList>(GetDefaultName(), UIContainerBase.ContainerIndex.PopupUI);

		if(result != null)
			result.SetUp();

		return result;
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

	protected override void SetChild()
	{
		_uiRoot = transform.FindChild("_root");
		// Without a _root child every field stays null, and refreshes then stop at the _scrList
		// check.
		if (_uiRoot == null)
			return;

		_imgBg = FindChildComponent<PackedSprite>(_uiRoot, "_imgbg");

		_imgBgPopup = FindChildComponent<BTButton>(_imgBg.transform, "_imgbgPopup");

		_btnClose = FindChildComponent<UIButton>(_imgBgPopup.transform, "_btnClose");
		if (_btnClose != null)
		{
			_btnClose.AddInputDelegate(OnClickClose);
		}

		_txtNobodyNotice = FindChildComponent<UIText>(_imgBg.transform, "_txtNobodyNotice");

		_scrList = FindChildComponent<UIScrollListEx>(_imgBg.transform, "_scr");
	}

	public void SetUp()
	{
		_txtNobodyNotice.gameObject.SetActive(true);

		Open();
	}

	void SetResultFindFriendList()
	{
		if(_scrList == null)
			return;

		_scrList.SetSize(_standardScreenHeight, 120);

		List<FriendInfo> list = FriendManager.Instance._BluetoothFindList.GetList(FriendListBase.SortType.None);

		// The notice shows only for an empty list: 0 found shows it, while 3 found hides it behind
		// three slots.
		_txtNobodyNotice.gameObject.SetActive(list.Count <= 0 ? true : false);

		// 슬롯 생성해 내용 채우기
		for (int i = 0; i < list.Count; ++i)
		{
			// Slots are appended, so this relies on UpdateFindList having cleared the list first;
			// called twice without a clear, each friend would appear twice.
			UIFriendBluetoothSlot slot = _scrList.AddItem<UIFriendBluetoothSlot>();
			slot.SetData(list[i]);
		}	
	}

	public void UpdateFindList()
	{
		if(_scrList == null)
			return;

		// The old slots are removed before the request, so the list stays empty while the update
		// is pending.
		_scrList.ClearList(false);

		FriendManager.Instance.SendUpdateProtocol(() => {
			SetResultFindFriendList();
		});
	}

	protected override void CloseProccess()
	{
		base.CloseProccess();

		FriendManager.Instance.StopNearBy();

		UIControlManager.Instance.DestroyUIContainer(_name);
	}

	protected void OnClickClose(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);

			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

			Close();
		}
	}

	public override void Refresh()
	{
		if (gameObject.activeInHierarchy == true)
		{
			UpdateFindList();
		}
		else
		{
			_isRefresh = true;
		}
	}

	private void OnEnable()
	{
		if (_isRefresh == true)
		{
			Refresh();
			_isRefresh = false;
		}
	}
}
