/*
 * Announces a Bluetooth friend reward in a popup with an OK button. Create calls SetUp, which
 * fills the title, hint and reward icon for the given type, stores the callback and opens the
 * popup. Request rewards read their icon and amount from the data table and ignore RewardCode,
 * while Special rewards take the icon from RewardCode. Tapping OK or pressing back closes the
 * popup, and the stored callback runs after the container's destroy call.
 */
using UnityEngine;
using System;
using Fabric;
using Holoville.HOTween;


public class UIFriendBluetoothResult : UIContainerBase
{
	PackedSprite _imgBg;

	SpriteText _txtTitle;
	SpriteText _txtDesc;

	UIButton _btnOk;
	SpriteText _txtOk;

	Transform _itemPos;
	UIIconHelper _icon;

	/// <summary>
	/// Optional callback run once the popup closes, letting the caller chain the next step.
	/// </summary>
	System.Action _afterEvent;

	public enum RewardType
	{
		Request,
		Special,
	}

	public static string GetDefaultName()
	{
		return "UIFriendBluetoothResult";
	}

	public static UIFriendBluetoothResult Create(RewardType type, int RewardCode ,System.Action afterEvent = null)
	{
		UIFriendBluetoothResult result = UIContainerBase.Create<UIFriendBluetoothResult>(GetDefaultName(), UIContainerBase.ContainerIndex.PopupUI);


		if (result != null)
			result.SetUp(type, RewardCode, afterEvent);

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
		_imgBg = FindChildComponent<PackedSprite>(transform, "_imgBg");
		_itemPos = _imgBg.transform.FindChild("_btnFrame/_imgSlotreward/_icon_slot");
		_btnOk = FindChildComponent<UIButton>(_imgBg.transform, "_btnFrame/_btnOK");
		_txtOk = FindChildComponent<SpriteText>(_btnOk.transform, "_txtOK");

		_txtTitle = FindChildComponent<SpriteText>(_imgBg.transform, "_btnFrame/_txtTitle");
		_txtDesc = FindChildComponent<SpriteText>(_imgBg.transform, "_btnFrame/_txtHint");



		if (_btnOk != null)
		{
			_btnOk.AddInputDelegate(OnClickClose);
		}
	}

	public void SetUp(RewardType type, int RewardCode, System.Action afterEvent = null)
	{
		SetRewardUI(type, RewardCode);
		_afterEvent = afterEvent;
		Open();
	}

	public void SetRewardUI(RewardType type, int RewardCode)
	{
		switch (type)
		{
			case RewardType.Request:
				_txtTitle.Text = LocalizationUtil.GetMent(920215714);
				_txtDesc.Text = LocalizationUtil.GetMent(920215715);
				SetRequestIcon();
				break;

			case RewardType.Special:
				_txtTitle.Text = LocalizationUtil.GetMent(920215717);
				_txtDesc.Text = LocalizationUtil.GetMent(920215718);
				SetSpecialIcon(RewardCode);
				break;

			// An unknown type returns early, leaving the texts, the OK label and the icon unset.
			default:
				return;
		}

		_txtOk.Text = LocalizationUtil.GetMent(920215716);

	}

	void SetRequestIcon()
	{
		// The icon is created once and reused if SetUp runs again.
		if (_icon == null)
			_icon = UIIconHelper.Create(_itemPos, new Vector2(0f, 0f));

		int Reward_Item_id = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(100210027, "item_img_key");
		// The value is read as a float and truncated, so 2.9 becomes 2.
		int Reward_Item_value = (int)((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800211001, "value"));

		_icon.SetData(Reward_Item_id, Reward_Item_value, 0);
	}


	void SetSpecialIcon(int RewardCode)
	{

		if (_icon == null)
			_icon = UIIconHelper.Create(_itemPos, new Vector2(0f, 0f));

		_icon.SetRewardData(RewardCode, 0);
	}



	protected override void CloseProccess()
	{
		base.CloseProccess();

		UIControlManager.Instance.DestroyUIContainer(_name);

		// Runs after the destroy call; a null callback, the Create default, is skipped.
		if (_afterEvent != null)
			_afterEvent();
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
}
