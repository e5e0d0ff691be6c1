/*
 * Shows a count picker for one item and hands the chosen item slot and count to a callback. Create
 * builds the container and calls Setup, which opens it, copies the item into its own slot and sets
 * the count to 1. Every count button goes through ChangeCount, which clamps between 1 and the
 * item's amount and updates both the slot and the text. Ok calls the callback before closing;
 * cancel and close only close.
 */
using UnityEngine;

public class UICountItem : UIContainerBase
{
	/// <summary>
	/// Receives the popup's own slot, whose count ChangeCount has set, not the slot passed to
	/// Create.
	/// </summary>
	public delegate void CmdSelectedItem(UIItem item, int count);

	UIText _txtCount;
	int _maxCount;
	int _curCount;
	UIItem _uiItem;

	CmdSelectedItem _cmdOk;

	public static string GetDefaultName()
	{
		return "UICountItem";
	}

	public static UICountItem Create(UIItem item, CmdSelectedItem cmd)
	{

		UICountItem container = Create<UICountItem>(GetDefaultName(), 568326);

		container.Setup(item,cmd);

		return container;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	protected override void _Awake()
	{
	}

	public override void OnInputBack()
	{
		Close();
	}

	protected override void SetChild()
	{
		base.SetChild();

		// UI 셋팅


		Transform imgBG = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgBG").transform;

		_txtCount = UIContainerRoot.FindChildComponent<UIText>(imgBG, "_txtCount");


		Transform group = UIContainerRoot.FindChildComponent<Transform>(imgBG, "_slot");
		_uiItem = UIItem.Create(group, Vector2.zero, 1f);

		// _btnMax is found under the root transform, while the other buttons are found under
		// _imgBG.
		UIContainerRoot.SetInputDelegate<UIButton>(transform, "_btnMax", OnClickMax);

		UIContainerRoot.SetInputDelegate<UIButton>(imgBG, "_btnClose", OnClickCancel);
		UIContainerRoot.SetInputDelegate<UIButton>(imgBG, "_btnCancel", OnClickCancel);
		UIContainerRoot.SetInputDelegate<UIButton>(imgBG, "_btnOk", OnClickOk);

		UIContainerRoot.SetInputDelegate<UIButton>(imgBG, "_btnMinus", OnClickMinus);
		UIContainerRoot.SetInputDelegate<UIButton>(imgBG, "_btnMinusEnd", OnClickMinusTen);
		UIContainerRoot.SetInputDelegate<UIButton>(imgBG, "_btnPlus", OnClickPlus);
		UIContainerRoot.SetInputDelegate<UIButton>(imgBG, "_btnPlusEnd", OnClickPlusTen);

	}

	protected override void CloseProccess()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	public void Setup(UIItem item,CmdSelectedItem cmd)
	{
		// Without an item the popup never opens and _cmdOk stays unset.
		if (item == null || item._item == null)
			return;

		Open();

		_maxCount = item._item._Amount;
		_uiItem.SetData(item._item);
		// Runs after _maxCount is set, because ChangeCount clamps against it.
		ChangeCount(1);

		_cmdOk = cmd;
	}

	public void Clear()
	{ }

	public void ChangeCount(int cnt)
	{
		// The lower bound is checked first, so with _maxCount 0 a request for 1 ends as 0. With 25
		// held, 30 becomes 25 and -5 becomes 1.
		if (cnt < 1)
			_curCount = 1;
		else if (cnt > _maxCount)
			_curCount = _maxCount;
		else
			_curCount = cnt;

		_uiItem.SetItemCount(_curCount);
		_txtCount.Text = _curCount.ToString();

	}

	public void OnClickOk(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		PlayClickAction(ptr.targetObj.transform, null);
		PlayUISound(UIConstants.UISound.button_basic);

		// The callback runs before Close; with no callback, the tap only closes the popup.
		if (_cmdOk != null)
			_cmdOk(_uiItem, _curCount);

		Close();

	}


	public void OnClickCancel(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		PlayClickAction(ptr.targetObj.transform, null);
		PlayUISound(UIConstants.UISound.button_basic);

		Close();

	}

	void OnClickPlus(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		PlayClickAction(ptr.targetObj.transform, null);
		PlayUISound(UIConstants.UISound.button_basic);

		ChangeCount(_curCount + 1);
	}
	void OnClickMinus(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		PlayClickAction(ptr.targetObj.transform, null);
		PlayUISound(UIConstants.UISound.button_basic);

		ChangeCount(_curCount - 1);
	}

	void OnClickPlusTen(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		PlayClickAction(ptr.targetObj.transform, null);
		PlayUISound(UIConstants.UISound.button_basic);

		// Steps rely on ChangeCount to clamp, so plus ten from 20 with 25 held gives 25.
		ChangeCount(_curCount + 10);
	}

	void OnClickMinusTen(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		PlayClickAction(ptr.targetObj.transform, null);
		PlayUISound(UIConstants.UISound.button_basic);

		ChangeCount(_curCount -10);
	}
	void OnClickMax(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		PlayClickAction(ptr.targetObj.transform, null);
		PlayUISound(UIConstants.UISound.button_basic);

		// Jumps straight to the full amount held.
		ChangeCount(_maxCount);
	}
}
