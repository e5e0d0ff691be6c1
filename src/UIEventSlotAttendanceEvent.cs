/*
 * One row of the attendance scroll list. SetData stores the event and slot codes and enables the
 * child object, and Initialize calls SetSlot. SetSlot loads the slot's EventItemInfo and its
 * attendance data row, then fills the title, up to three reward icons, the progress text and the
 * button. The item status selects the button state, and only Confirm enables the button. Tapping
 * requests the reward; on success it shows a popup, redraws the row and refreshes UIHeroEvent if
 * that window exists.
 */
using UnityEngine;
using System.Text;

public class UIEventSlotAttendanceEvent : UILItemChildContainerBaseEx
{
	private int _eventCode = 0;
	private int _slotCode = 0;
	private EventItemInfo			_eventInfo = null;
	private AttendanceDataTable		_dataInfo = null;

	/// <summary>
	/// Indexed by the BtnState value, so the order must stay Processing, Confirm, Complete.
	/// </summary>
	private int[] btnText = new int[3] {
		920205101, 920205102, 920205103
	};

	//attendance
	private Transform		_bg;
	private SpriteText		_txtTitleName;
	private SpriteText		_txtAttendanceDate;
	private UIButton		_btnConfirm;
	private PackedSprite	_imgBtnState;
	private SpriteText		_confirmText;
	private int							_totalItemCount = 3;
	private Transform[]					_itemSlotPos = new Transform[3];
	private UIIconHelper[]				_itemSlotList = new UIIconHelper[3];

	private BtnState				_btnState;

	public UIEventSlotAttendanceEvent() { }

	protected override void Initialize()
	{
		SetSlot();
	}

	protected override GameObject GetChildResource()
	{
		return null;
	}

	protected override int GetChildObjectPathKey()
	{
		return 351396;
	}

	protected override void SetChildObject()
	{
		if (_child == null) return;

		_bg = _child.transform.FindChild("_btnEvnetPackageAttendanceEventSlot");
		for (int i = 0; i < _itemSlotPos.Length; i++)
		{
			// Finds _bgItemSlot01 to _bgItemSlot03 for indices 0 to 2.
			_itemSlotPos[i] = _bg.FindChild(string.Format("_bgItemSlot0{0}", i + 1));
		}

		_txtTitleName = UIContainerRoot.FindChildComponent<SpriteText>(_bg, "_txtTitleName");
		_txtAttendanceDate = UIContainerRoot.FindChildComponent<SpriteText>(_bg, "_txtAttendanceDate");
		_btnConfirm = UIContainerRoot.FindChildComponent<UIButton>(_bg, "_btnConfirm");
		_imgBtnState = UIContainerRoot.FindChildComponent<PackedSprite>(_btnConfirm.transform, "_imgBtnState");
		_confirmText = UIContainerRoot.FindChildComponent<SpriteText>(_btnConfirm.transform, "_txtText");

		_btnConfirm.AddInputDelegate(OnClickBtn);

	}

	public void SetData(int eventCode,int slotCode)
	{
		_eventCode = eventCode;
		_slotCode = slotCode;

		_isInit = true;
		EnableChildObject();
		_uiLitemRoot.RefreshClipedRect();
	}

	public void SetSlot()
	{
		SetInfo();

		_txtTitleName.Text = LocalizationUtil.GetMent(_dataInfo.NameCode);
		SetRewardItemList();
		SetBtn(_eventInfo._status);
	}

	private void SetInfo()
	{
		EventInfo e = SingletonGameObjectBase<EventManager>.Instance._listEvent.GetInfo(_eventCode);
		_eventInfo = e._dicItemList[_slotCode];
		// Builds its own data object rather than calling GetData, whose shared instance would be
		// retargeted by the next row.
		_dataInfo = new AttendanceDataTable(_eventInfo._code);
	}

	private void SetRewardItemList()
	{
		// Hides all three positions, then reveals only as many as RewardCount. With 2 rewards,
		// positions 0 and 1 show and position 2 stays hidden.
		for (int i = 0; i < _itemSlotPos.Length;i++)
			_itemSlotPos[i].gameObject.SetActive(false);

		for (int i = 0; i < _dataInfo.RewardCount; i++)
			SetRewardItem(i);
	}

	private void SetRewardItem(int idx)
	{
		_itemSlotPos[idx].gameObject.SetActive(true);
		UIIconHelper icon = UIIconHelper.Create(_itemSlotPos[idx], new Vector2(0, 0), 1f);
		_uiLitemRoot.AddChildren(icon.gameObject);
		icon.SetRewardData(_dataInfo.GetRewardCode(idx), 0);
		// The icon's clone is added to the clipping root only when no child with its default name
		// exists yet, which avoids duplicates across rows.
		string key = icon.GetIconDefaultName();
		if (key == string.Empty) return;
		if (_uiLitemRoot.transform.FindChild(key) != null) return;
		GameObject clone = icon.GetIcon();
		if (clone == null) return;
		_uiLitemRoot.AddChildren(clone);
	}

	private void SetBtn(int state)
	{
		_btnState = (BtnState)state;
		
		// Only Processing shows the real count. Count 3 with value 7 reads 3/7 while processing,
		// and 7/7 in Confirm or Complete.
		int now = _eventInfo._count;
		int max = _dataInfo.AttendanceValue;

		if (_btnState != BtnState.Processing)
		{
			now = max;
		}

		_imgBtnState.PlayAnim((int)_btnState);
		_confirmText.Text = LocalizationUtil.GetMent(btnText[(int)_btnState]);
		// Only Confirm leaves the button tappable, so Processing and Complete rows cannot request
		// a reward.
		_btnConfirm.controlIsEnabled = _btnState == BtnState.Confirm;

		StringBuilder sb = new StringBuilder();
		sb.Append(LocalizationUtil.GetMent(920205202));
		sb.Append(string.Format("{0}/{1}",now, max));
		_txtAttendanceDate.Text = sb.ToString();
	}

	//=========================================================================
	// Click Event
	//=========================================================================
	protected void OnClickBtn(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			// The row is redrawn only on success; a failed request leaves it unchanged with no
			// message here.
			SingletonGameObjectBase<EventManager>.Instance.SendEventReward(_eventCode, _dataInfo._code, (bool isSuccess) =>
			{
				if (isSuccess)
				{
					UISystemPopUp.Show(new SystemPopupInfo(920805004, null, UISystemPopUp.ButtonTextCode.OK), false);
					SetSlot();
					if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIHeroEvent.GetDefaultName()))
					{
						UIHeroEvent ParentUI = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIHeroEvent.GetDefaultName()) as UIHeroEvent;
						ParentUI.Refresh();
					}
				}
			});
			
		}
	}

	/// <summary>
	/// Values match the item _status codes cast in SetBtn, and also select the button animation and
	/// text.
	/// </summary>
	private enum BtnState
	{
		Processing = 0,
		Confirm = 1,
		Complete = 2,
	}
}
