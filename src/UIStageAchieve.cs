/*
 * Drives the stage mission panel using three fixed slots bound by name in SetChild. The list and
 * sub mission parts are optional, and every method checks them for null. Create binds the children
 * and calls Setup, which hides the sub mission markers and folds the list.
 * SetUpdateStageAchieveInfo rereads the stage's missions from StageMissionManager. Update runs two
 * countdowns: _maximizeRemainTime folds the list when it reaches zero, and _subMissionRemainTime
 * drives the timer text until EndSubMission stops it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stage's missions on the field HUD: one line per mission of the stage with a check once it is
/// cleared (or a cross once failed), and the sub mission box with its time limit. MaximizeUI shows
/// the full list for some seconds, after which it folds back to the title bar; a tap toggles it.
/// </summary>
public class UIStageAchieve : UIContainerBase
{
	/// <summary>
	/// Only the first three missions of a stage are shown; any further entries are ignored.
	/// </summary>
	protected const int MissionSlotCount = 3;

	protected BTButton _btnAchieveBg;
	protected SpriteText _txtTitle;
	protected Transform _listRoot;
	protected SpriteText[] _txtMission = new SpriteText[MissionSlotCount];
	protected SimpleSprite[] _imgClear = new SimpleSprite[MissionSlotCount];
	protected SimpleSprite[] _imgFail = new SimpleSprite[MissionSlotCount];
	protected SimpleSprite[] _imgSubMission = new SimpleSprite[MissionSlotCount];
	protected Transform _subMissionRoot;
	protected SpriteText _txtSubMissionTimer;
	protected SimpleSprite _imgSubMissionClear;
	protected SimpleSprite _imgSubMissionFail;

	/// <summary>
	/// _maximizeRemainTime counts down only while maximized. A value of 0 means the list stays as
	/// set with no automatic fold, which is what a tap produces.
	/// </summary>
	protected bool _isMaximized;
	protected float _maximizeRemainTime;
	protected bool _isTimerRunning;
	protected float _subMissionRemainTime;

	public static string GetDefaultName()
	{
		return "UIStageAchieve";
	}

	public static UIStageAchieve Create()
	{
		UIStageAchieve container = UIContainerBase.Create<UIStageAchieve>(GetDefaultName(), 351252);
		if (container != null)
			container.Setup();
		return container;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	protected override void SetChild()
	{
		base.SetChild();

		_btnAchieveBg = SetInputDelegate<BTButton>(transform, "_btnAchieveBg", OnClickAchieve);
		_txtTitle = FindChildComponent<SpriteText>(_btnAchieveBg.transform, "_txtTitle");
		// Without a _listRoot child, the slots are searched on the button itself, and SetMaximize
		// then never hides them.
		_listRoot = _btnAchieveBg.transform.FindChild("_listRoot");
		if (_listRoot == null)
			_listRoot = _btnAchieveBg.transform;
		for (int i = 0; i < MissionSlotCount; i++)
		{
			// A missing _slotN child leaves that index null, and every later use checks for null.
			Transform slot = _listRoot.FindChild("_slot" + i.ToString());
			if (slot == null)
				continue;
			_txtMission[i] = FindChildComponent<SpriteText>(slot, "_txtMission");
			_imgClear[i] = FindChildComponent<SimpleSprite>(slot, "_imgClear");
			_imgFail[i] = FindChildComponent<SimpleSprite>(slot, "_imgFail");
			_imgSubMission[i] = FindChildComponent<SimpleSprite>(slot, "_imgSubMission");
		}
		_subMissionRoot = _btnAchieveBg.transform.FindChild("_subMission");
		if (_subMissionRoot != null)
		{
			_txtSubMissionTimer = FindChildComponent<SpriteText>(_subMissionRoot, "_txtTimer");
			_imgSubMissionClear = FindChildComponent<SimpleSprite>(_subMissionRoot, "_imgClear");
			_imgSubMissionFail = FindChildComponent<SimpleSprite>(_subMissionRoot, "_imgFail");
		}
	}

	public void Setup()
	{
		for (int i = 0; i < MissionSlotCount; i++)
		{
			if (_imgSubMission[i] != null)
				_imgSubMission[i].gameObject.SetActive(false);
		}
		if (_subMissionRoot != null)
			_subMissionRoot.gameObject.SetActive(false);

		SetMaximize(false);
		Open();
	}

	/// <summary>
	/// Writes the missions of the current stage and their state.
	/// </summary>
	public void SetUpdateStageAchieveInfo()
	{
		int stageCode = SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode;
		List<StageMissionData> missions = SingletonGameObjectBase<StageMissionManager>.Instance.GetStageMissionData(stageCode);

		for (int i = 0; i < MissionSlotCount; i++)
		{
			// Slots past the end of the list get a null mission and their line is hidden. The same
			// happens to all slots when the manager returns null.
			StageMissionData mission = (missions != null && i < missions.Count) ? missions[i] : null;
			if (_txtMission[i] != null)
			{
				// This shows or hides the parent of the mission text, not just the text.
				_txtMission[i].transform.parent.gameObject.SetActive(mission != null);
				_txtMission[i].Text = mission != null ? mission.GetMissionName() : string.Empty;
			}
			if (_imgClear[i] != null)
				_imgClear[i].gameObject.SetActive(mission != null && mission.IsClear());
			if (_imgFail[i] != null)
				_imgFail[i].gameObject.SetActive(mission != null && mission.IsFailMission());
		}
	}

	public override void Refresh()
	{
		SetUpdateStageAchieveInfo();
	}

	/// <summary>
	/// Shows the whole list for time seconds.
	/// </summary>
	public void MaximizeUI(float time)
	{
		SetMaximize(true);
		// The time must be set after SetMaximize, because SetMaximize zeroes it; in the other
		// order the list would never fold back.
		_maximizeRemainTime = time;
	}

	protected void SetMaximize(bool isMaximized)
	{
		_isMaximized = isMaximized;
		// Any call to SetMaximize, including one from a tap, cancels a pending fold.
		_maximizeRemainTime = 0f;
		// The list is never hidden when it is the button itself, since that would hide the whole
		// panel.
		if (_listRoot != null && _listRoot != _btnAchieveBg.transform)
			_listRoot.gameObject.SetActive(isMaximized);
	}

	/// <summary>
	/// Marks the mission of the slot as the sub mission now running and shows the list.
	/// </summary>
	public void ShowSubMission(int slotIndex)
	{
		for (int i = 0; i < MissionSlotCount; i++)
		{
			if (_imgSubMission[i] != null)
				_imgSubMission[i].gameObject.SetActive(i == slotIndex);
		}
		SetUpdateStageAchieveInfo();
		MaximizeUI(3f);
	}

	/// <summary>
	/// Starts the count down of the sub mission.
	/// </summary>
	public void ShowSubMissionTimer(float limitTimeSec)
	{
		_subMissionRemainTime = limitTimeSec;
		_isTimerRunning = true;
		if (_subMissionRoot != null)
			_subMissionRoot.gameObject.SetActive(true);
		// A new timer clears any clear or fail mark left from the previous sub mission.
		SetSubMissionResult(Constants.StagePlayingInfo.SubMissionState.None);
		SetTimerText();
	}

	public bool IsTimeOver()
	{
		// Returns true once a running timer reaches zero, and stays true until EndSubMission
		// clears _isTimerRunning.
		return _isTimerRunning && _subMissionRemainTime <= 0f;
	}

	public void SubMissionComplete()
	{
		EndSubMission(Constants.StagePlayingInfo.SubMissionState.Clear);
	}

	public void SubMissionFail()
	{
		EndSubMission(Constants.StagePlayingInfo.SubMissionState.Fail);
	}

	protected void EndSubMission(Constants.StagePlayingInfo.SubMissionState state)
	{
		_isTimerRunning = false;
		SetSubMissionResult(state);
		SetUpdateStageAchieveInfo();
		MaximizeUI(3f);
	}

	protected void SetSubMissionResult(Constants.StagePlayingInfo.SubMissionState state)
	{
		if (_imgSubMissionClear != null)
			_imgSubMissionClear.gameObject.SetActive(state == Constants.StagePlayingInfo.SubMissionState.Clear);
		if (_imgSubMissionFail != null)
			_imgSubMissionFail.gameObject.SetActive(state == Constants.StagePlayingInfo.SubMissionState.Fail);
	}

	protected void SetTimerText()
	{
		if (_txtSubMissionTimer == null)
			return;

		// The time is rounded up and clamped at 0. With 61.2 seconds left, remain is 62 and the
		// text is 01:02; an overrun shows 00:00.
		int remain = Mathf.CeilToInt(Mathf.Max(0f, _subMissionRemainTime));
		_txtSubMissionTimer.Text = string.Format("{0:00}:{1:00}", remain / 60, remain % 60);
	}

	protected void Update()
	{
		if (_isMaximized && _maximizeRemainTime > 0f)
		{
			_maximizeRemainTime -= Time.deltaTime;
			if (_maximizeRemainTime <= 0f)
				SetMaximize(false);
		}

		if (_isTimerRunning && _subMissionRemainTime > 0f)
		{
			// The countdown stops at or below zero, but _isTimerRunning stays set, which
			// IsTimeOver relies on.
			_subMissionRemainTime -= Time.deltaTime;
			SetTimerText();
		}
	}

	private void OnClickAchieve(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		// A tap toggles the list and, through SetMaximize, drops any timed fold.
		SetMaximize(!_isMaximized);
	}
}
