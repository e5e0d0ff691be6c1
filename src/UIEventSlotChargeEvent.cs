/*
 * One row of the charge-event list, tied to an event code and a product code from
 * EventItemDataTable. SetData stores both codes, marks the row as initialised and enables its
 * child object. SetChildObject binds the child's buttons and texts. Initialize runs SetInfo for
 * the title and two reward icons, then SetBtnState for the progress count and which button shows.
 * The confirm button claims the reward through EventManager and redraws on success; the charge
 * button opens the gem shop.
 */
using System;
using UnityEngine;

public class UIEventSlotChargeEvent : UILItemChildContainerBaseEx
{
	private BTButton _btBg;

	private SpriteText _txtTitle;

	private PackedSprite[] _imgItemSlots = new PackedSprite[2];

	private UIButton _btnConfirm;

	private SpriteText _txtConfirm;

	private UIButton _btnCharge;

	private SpriteText _txtCharge;

	private UIButton _btnProgressing;

	private SpriteText _txtProgressing;

	private BTButton _bgCumulativeCount;

	private UIText _txtCumulativeCount;

	private UIText _txtCumulativeCount_Value;

	public int _eventCode;

	public int _productCode;

	private UIIconHelper[] _rewardIcon = new UIIconHelper[2];

	protected override GameObject GetChildResource()
	{
		return null;
	}

	protected override int GetChildObjectPathKey()
	{
		return 351397;
	}

	protected override void SetChildObject()
	{
		// Without a child object nothing is bound, and SetBtnState and ResetBtnState also return
		// early in that case.
		if (this._child == null)
		{
			return;
		}
		this._btBg = UIContainerRoot.FindChildComponent<BTButton>(this._child.transform, "_btnEvnetPackageChargeEventSlot");
		this._txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(this._btBg.transform, "_txtTitleName");
		this._imgItemSlots[0] = UIContainerRoot.FindChildComponent<PackedSprite>(this._btBg.transform, "_bgItemSlot1");
		this._imgItemSlots[1] = UIContainerRoot.FindChildComponent<PackedSprite>(this._btBg.transform, "_bgItemSlot2");
		this._btnConfirm = UIContainerRoot.FindChildComponent<UIButton>(this._btBg.transform, "_btnConfirm");
		this._txtConfirm = UIContainerRoot.FindChildComponent<SpriteText>(this._btnConfirm.transform, "_txtConfirm");
		this._btnCharge = UIContainerRoot.FindChildComponent<UIButton>(this._btBg.transform, "_btnCharge");
		this._txtCharge = UIContainerRoot.FindChildComponent<SpriteText>(this._btnCharge.transform, "_txtCharge");
		this._btnProgressing = UIContainerRoot.FindChildComponent<UIButton>(this._btBg.transform, "_imgProgressing");
		this._txtProgressing = UIContainerRoot.FindChildComponent<SpriteText>(this._btnProgressing.transform, "_txtProgressing");
		this._bgCumulativeCount = UIContainerRoot.FindChildComponent<BTButton>(this._btBg.transform, "_bgCumulativeCount");
		this._txtCumulativeCount = UIContainerRoot.FindChildComponent<UIText>(this._bgCumulativeCount.transform, "_txtCumulativeCount");
		this._txtCumulativeCount_Value = UIContainerRoot.FindChildComponent<UIText>(this._bgCumulativeCount.transform, "_txtCumulativeCount_Value");
		if (this._btnConfirm != null)
		{
			this._btnConfirm.SetInputDelegate(new EZInputDelegate(this.OnClickReceive));
		}
		if (this._btnCharge != null)
		{
			this._btnCharge.SetInputDelegate(new EZInputDelegate(this.OnClickCharge));
		}
	}

	protected override void Initialize()
	{
		this.SetInfo();
		this.SetBtnState();
	}

	public void SetBtnState()
	{
		if (this._child == null)
		{
			return;
		}
		EventInfo info = SingletonGameObjectBase<EventManager>.Instance._listPackage.GetInfo(this._eventCode);
		// A missing event, product key or item entry resets the row to an empty, disabled state.
		if (info == null || !info._dicItemList.ContainsKey(this._productCode) || info._dicItemList[this._productCode] == null)
		{
			this.ResetBtnState();
			return;
		}
		EventItemInfo eventItemInfo = info._dicItemList[this._productCode];
		this._bgCumulativeCount.gameObject.SetActive(true);
		// Event type 15 uses a different count label and shows the charge button instead of the
		// progressing marker.
		if (EventDataTable.GetData(this._eventCode).Type == 15)
		{
			this._txtCumulativeCount.Text = LocalizationUtil.GetMent(920205107);
		}
		else
		{
			this._txtCumulativeCount.Text = LocalizationUtil.GetMent(920205108);
		}
		// Shows progress as the current count over the product's CompleteCode, for example 3/10.
		this._txtCumulativeCount_Value.Text = eventItemInfo._count + "/" + EventItemDataTable.GetData(this._productCode).CompleteCode;
		bool active = false;
		bool controlIsEnabled = false;
		// The local controlIsEnabled is inverted when applied. Status 1 shows the confirm button
		// enabled with the receive text, status 2 shows it disabled with the other text, and any
		// other status hides it.
		if (eventItemInfo._status == 1)
		{
			active = true;
			controlIsEnabled = false;
			this._txtConfirm.Text = LocalizationUtil.GetMent(920205102);
		}
		else if (eventItemInfo._status == 2)
		{
			active = true;
			controlIsEnabled = true;
			this._txtConfirm.Text = LocalizationUtil.GetMent(920205103);
		}
		this._btnConfirm.gameObject.SetActive(active);
		this._btnConfirm.controlIsEnabled = !controlIsEnabled;
		// Charge or progressing shows only while confirm is hidden. Status 0 leaves both flags
		// false, so one of them appears; statuses 1 and 2 hide both.
		if (EventDataTable.GetData(this._eventCode).Type == 15)
		{
			this._btnCharge.gameObject.SetActive(!controlIsEnabled && !active);
			this._btnProgressing.gameObject.SetActive(false);
		}
		else
		{
			this._btnProgressing.gameObject.SetActive(!controlIsEnabled && !active);
			this._btnCharge.gameObject.SetActive(false);
		}
	}

	public void SetInfo()
	{
		this._txtTitle.Text = EventItemDataTable.GetData(this._productCode).GetName;
		this.SetResultItem(0, EventItemDataTable.GetData(this._productCode).GetRewardCode(1));
		this.SetResultItem(1, EventItemDataTable.GetData(this._productCode).GetRewardCode(2));
		this._txtCharge.Text = LocalizationUtil.GetMent(920205106);
		this._txtProgressing.Text = LocalizationUtil.GetMent(920205101);
	}

	private void SetResultItem(int Idx, int RewardCode)
	{
		// Each slot's icon is created once under its background and registered with _uiLitemRoot.
		if (this._rewardIcon[Idx] == null)
		{
			this._rewardIcon[Idx] = UIIconHelper.Create(this._imgItemSlots[Idx].transform, new Vector2(0f, 0f), 1f);
			this._uiLitemRoot.AddChildren(this._rewardIcon[Idx].gameObject);
		}
		// A non-positive reward code clears the icon and hides its slot background.
		if (RewardCode <= 0)
		{
			this._rewardIcon[Idx].Clear();
			this._imgItemSlots[Idx].gameObject.SetActive(false);
			return;
		}
		this._imgItemSlots[Idx].gameObject.SetActive(true);
		this._rewardIcon[Idx].SetRewardData(RewardCode, 0);
		string iconDefaultName = this._rewardIcon[Idx].GetIconDefaultName();
		if (iconDefaultName == string.Empty)
		{
			return;
		}
		GameObject icon = this._rewardIcon[Idx].GetIcon();
		if (icon == null)
		{
			return;
		}
		// After SetRewardData, the icon object is re-registered: it is first removed when
		// _uiLitemRoot already has a child with the icon's default name, then added. An empty name
		// or a null icon skips this step.
		if (this._uiLitemRoot.transform.FindChild(iconDefaultName) != null)
		{
			this._uiLitemRoot.RemoveChildren(icon);
		}
		this._uiLitemRoot.AddChildren(icon);
	}

	public void ResetBtnState()
	{
		if (this._child == null)
		{
			return;
		}
		this._txtTitle.Text = string.Empty;
		this.SetResultItem(0, 0);
		this.SetResultItem(1, 0);
		// The reset state leaves the confirm button visible but disabled, and hides the charge,
		// progressing and count elements.
		this._btnConfirm.gameObject.SetActive(true);
		this._btnConfirm.controlIsEnabled = false;
		this._btnProgressing.gameObject.SetActive(false);
		this._btnCharge.gameObject.SetActive(false);
		this._bgCumulativeCount.gameObject.SetActive(false);
	}

	public void SetData(int EventCode, int ProductCode)
	{
		this._eventCode = EventCode;
		this._productCode = ProductCode;
		this._isInit = true;
		// SetInfo and SetBtnState read both codes, so they are stored before the child object is
		// enabled.
		this.EnableChildObject();
		this._uiLitemRoot.RefreshClipedRect();
	}

	protected void OnClickReceive(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
		// Feedback plays even on a disabled button. Disabling the button before the request means
		// repeated taps send one claim, and success redraws the buttons from the new status.
		if (!this._btnConfirm.controlIsEnabled)
		{
			return;
		}
		this._btnConfirm.controlIsEnabled = false;
		SingletonGameObjectBase<EventManager>.Instance.SendEventReward(this._eventCode, this._productCode, delegate(bool res)
		{
			if (res)
			{
				UISystemPopUp.Show(new SystemPopupInfo(920805004, null, UISystemPopUp.ButtonTextCode.OK), false);
				this.SetBtnState();
			}
		});
	}

	protected void OnClickCharge(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
		// The charge button leaves this row unchanged; it only opens the gem shop.
		SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GemShop, null, null, new object[0]);
	}
}
