/*
 * Qualification that first waits for an optional start trigger and then shows a mission timer. The
 * timer's type, ment and length come from the current stage's row, or from the test limit set in
 * the inspector when there is no stage code. Any UIClearTime container is destroyed first. The
 * qualification completes once the timer reports time over, and the timer UI is closed when this
 * object is destroyed.
 */
using UnityEngine;
using System;

public class Qualification_Timer : QualificationBase
{
	public ObjectTrigger _StartPosTrigger;
	[System.Serializable]
	public class ForTestingPurposeOnly
	{
		public float _LimitTimeSec = 0;
	}
	[HideInInspector] private bool _IsStartTimer = false;
	private UIMainMissionTimer _uiTimer;
	public ForTestingPurposeOnly _ForTestingPurposeOnly = new ForTestingPurposeOnly();

	void OnDestroy()
	{
		if (_uiTimer != null)
		{
			_uiTimer.Close();
		}
	}

	void CreateUI()
	{
		if (_uiTimer != null)
		{
			return;
		}

		// The clear-time UI is removed before the mission timer is shown.
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIClearTime.GetDefaultName()))
		{
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIClearTime.GetDefaultName());
		}

		UIMainMissionTimer.TimerType timerType = UIMainMissionTimer.TimerType.GREEN;
		int timeMent = 0;
		float timeValue = 0f;

		int stageCode = SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode;
		// A stage code of 0 or less leaves GREEN, ment 0 and the inspector's _LimitTimeSec.
		if (0 < stageCode)
		{
			System.Data.DataRow stageRow = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetRow(stageCode);
			timerType = (UIMainMissionTimer.TimerType)(int)stageRow["mission_timer_type"];
			timeMent = (int)stageRow["mission_timer_ment"];
			timeValue = (int)stageRow["mission_timer_value"];
		}
		else
		{
			timeValue = _ForTestingPurposeOnly._LimitTimeSec;
		}

		_uiTimer = UIMainMissionTimer.Create(timerType, timeMent, timeValue);
	}

	protected override void CheckQualification()
	{
		// Until the timer has started, each call only decides whether to start it. With no trigger
		// it starts on the first call, and the early return delays the time-over check to the next
		// call.
		if (_IsStartTimer == false)
		{
			if (_StartPosTrigger == null)
			{
				_IsStartTimer = true;
			}
			else
			{
				_IsStartTimer = _StartPosTrigger._IsTriggerOn;
			}

			if (_IsStartTimer)
			{
				CreateUI();
			}

			return;
		}

		if (_uiTimer != null && _uiTimer._IsTimeOver)
		{
			Complete();
		}
	}
}
