/*
 * Abstract countdown popup. Setup stores the duration and callbacks, fills the texts and opens the
 * popup, and Update then counts down each frame while it is open, redrawing the mm : ss label once
 * per whole second. When time runs out it closes and fires the completion callback once. Cancel
 * fires the cancel callback once and closes, and subclasses can act on each second change through
 * CheckDuration.
 */
using UnityEngine;
using System;

public abstract class UIWaitCountdownBase : UIContainerBase
{
	protected BTButton _btnBg;
	protected UIButton _btnCancel;
	protected SpriteText _txtCancel;
	protected SpriteText _txtTitle;
	protected SpriteText _txtCountdown;

	protected float _duration;
	protected Action _completeEvent;
	protected Action _cancelEvent;

	protected int _remainTime;

	public static string GetDefaultName()
	{
		return "UIWaitCountdownBase";
	}

	void Update()
	{
		if (_isOpened == true)
		{
			_duration -= Time.deltaTime;
			// The test is below zero, and Setup adds one second, so completion fires about
			// duration + 1 seconds after Setup.
			if (_duration < 0)
			{
				Close();
				if (_completeEvent != null)
				{
					_completeEvent();
					_completeEvent = null;
				}
			}
			else if (_remainTime != (int)_duration)
			{
				// CheckDuration runs before UpdateTime stores the new value, so an override still
				// sees the previous whole second in _remainTime.
				CheckDuration();
				UpdateTime();
			}
		}
	}

	protected override void SetChild()
	{
		_btnBg = UIContainerRoot.FindChildComponent<BTButton>(this.transform, "_btnBg");
		_btnCancel = UIContainerRoot.AddInputDelegate<UIButton>(_btnBg.transform, "_btnCancel", OnClickCancel);
		_txtCancel = UIContainerRoot.FindChildComponent<SpriteText>(_btnCancel.transform, "_txtCancel");
		_txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(_btnBg.transform, "_txtTitle");
		_txtCountdown = UIContainerRoot.FindChildComponent<SpriteText>(_btnBg.transform, "_txtCountdown");
	}

	public void Setup(string title, int duration, Action completeEvent, Action cancelEvent = null)
	{
		_duration = duration + 1;
		_completeEvent = completeEvent;
		_cancelEvent = cancelEvent;

		_txtTitle.Text = title;
		_txtCancel.Text = LocalizationUtil.GetMent(920800002);

		UpdateTime();
		this.Open();
	}

	public void Cancel()
	{
		UIContainerRoot.PlayClickAction(_btnCancel.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

		if (_cancelEvent != null)
		{
			_cancelEvent();
			_cancelEvent = null;
		}
		this.Close();
	}

	protected void OnClickCancel(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			Cancel();
		}
	}

	protected void UpdateTime()
	{
		_remainTime = (int)_duration;
		// Example: 125 remaining seconds shows "02 : 05".
		_txtCountdown.Text = (_remainTime / 60).ToString("00") + " : " + (_remainTime % 60).ToString("00");
	}

	protected virtual void CheckDuration()
	{
	}
}
