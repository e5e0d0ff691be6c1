/*
 * Countdown mission timer anchored to the upper right that shows a mission description and the
 * remaining time as mm:ss. Create builds the container, and Setup anchors it, chooses the
 * background animation by TimerType, stores the limit in a ProtectedfloatVal and opens. Each
 * Update ticks the timer with unscaled time when FieldPlayManager allows it. When the timer
 * reaches zero it fires the time-over callback once and then holds at zero.
 */
using UnityEngine;
using OBTARIX;
using System;

public class UIMainMissionTimer : UIContainerBase
{
	public enum TimerType
	{
		GREEN,
		RED,
	}
	
	private Transform _upperRightContainer;
	private PackedSprite _imgBg;
	private SpriteText _txtMissionDesc;
	private SpriteText _txtLeftTime;

	private Constants.ProtectedfloatVal _LeftTimeSec;
	private Action _onTimerOver;

	public static string GetDefaultName()
	{
		return "UIMainMissionTimer";
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}
	
	public bool _IsTimeOver
	{
		get
		{
			// Counts as over while no time value has been set yet.
			if (null == _LeftTimeSec)
			{
				return true;
			}
			return _LeftTimeSec._Value <= 0f;
		}
	}

	public static UIMainMissionTimer Create(TimerType timerType, int mentCode, float limitTimeSec, Action onTimeOver = null)
	{
		UIMainMissionTimer instance =
			UIContainerBase.Create<UIMainMissionTimer>(
				GetDefaultName(),
				1000200,
				false);

		instance.Setup(timerType, mentCode, limitTimeSec, onTimeOver);

		return instance;
	}

	private void Setup(
		TimerType timerType,
		int mentCode,
		float limitTimeSec,
		Action onTimeOver)
	{
		UIContainerBase.SetAnchorPosition(_upperRightContainer, UIConstants.Anchor.Upper_Right);

		// Any type other than GREEN plays background animation 1; GREEN keeps the default look.
		if (timerType != TimerType.GREEN)
		{
			_imgBg.PlayAnim(1);
		}

		// A ment code of 0 means no description.
		_txtMissionDesc.Text = (0 == mentCode) ? string.Empty : LocalizationUtil.GetMent(mentCode);

		if (null == _LeftTimeSec)
		{
			_LeftTimeSec = new Constants.ProtectedfloatVal();
		}
		_LeftTimeSec._Value = limitTimeSec;

		_onTimerOver = onTimeOver;

		Open();
	}

	protected override void SetChild()
	{
		base.SetChild();

		_upperRightContainer =
			UIContainerRoot.FindChildComponent<Transform>(this.transform, "_upperRightContainer");
		_imgBg =
			UIContainerRoot.FindChildComponent<PackedSprite>(this.transform, "_upperRightContainer/_imgBg");
		_txtMissionDesc =
			UIContainerRoot.FindChildComponent<SpriteText>(this.transform, "_upperRightContainer/_imgBg/_txtMissionDesc");
		_txtLeftTime =
			UIContainerRoot.FindChildComponent<SpriteText>(this.transform, "_upperRightContainer/_imgBg/_txtLeftTime");
	}

	void Update()
	{
		this.UpdateTimer();
	}

	public void SetLocalPosition(Vector3 displayPos)
	{
		Vector3 displayposition = _upperRightContainer.transform.localPosition;
		displayposition.x = displayPos.x;
		displayposition.y = displayPos.y;

		_upperRightContainer.transform.localPosition = displayposition;
	}

	public void SetParentDepth(float depth)
	{
		// Changes only the world z depth of the whole container.
		Vector3 newPos = this.transform.position;
		newPos.z = depth;
		
		this.transform.position = newPos;
	}

	public void UpdateTimer()
	{
		if (FieldPlayManager.Instance.IsUpdateTime() == false)
		{
			return ;
		}

		if (null == _LeftTimeSec)
		{
			return ;
		}
		
		// Unscaled time keeps the countdown running when Time.timeScale is 0; only IsUpdateTime
		// can pause it.
		_LeftTimeSec._Value -= Time.unscaledDeltaTime;

		if(_LeftTimeSec._Value <= 0f)
		{
			if (_onTimerOver != null)
			{
				_onTimerOver();
				// Clearing the callback makes it fire once per Setup, even though the value stays
				// clamped at zero on later frames.
				_onTimerOver = null;
			}

			_LeftTimeSec._Value = 0f;
		}

		int hour, min, sec;
		// The value is truncated to whole seconds, so 125.7 becomes 125, which is 2 minutes and 5
		// seconds and shows as "02:05".
		GameUtil.Second2HourMinSec((int)_LeftTimeSec._Value, out hour, out min, out sec);
		_txtLeftTime.Text = string.Format("{0:D2}:{1:D2}", min, sec);
	}
}
