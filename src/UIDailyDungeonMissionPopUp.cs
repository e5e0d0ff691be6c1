/*
 * Shows a mission message for a fixed time and then closes itself. Setup writes the text, stores
 * the show time and the callback, and opens the popup. LateUpdate starts the clock only once field
 * loading has finished, or at once outside a field scene. After showTime seconds of real time it
 * calls the response once and closes.
 */
using UnityEngine;
using System;

public class UIDailyDungeonMissionPopUp : UIContainerBase
{
	#region Fields
	private BTButton _btnPopUpBg;
	private UIText _txtMent;
	private float _openTime;
	private float _showTime;
	private System.Action _Response;
	private bool _show = false;
	#endregion

	#region Methods

	public static string GetDefaultName()
	{
		return "UIDailyDungeonMissionPopUp";
	}


	public static UIDailyDungeonMissionPopUp Create(int missionMentCode, float showTime, System.Action response = null)
	{
		UIDailyDungeonMissionPopUp ui = UIDailyDungeonMissionPopUp.Create<UIDailyDungeonMissionPopUp>(GetDefaultName(), 351283, false, null);
		ui.Setup(missionMentCode, showTime, response);

		return ui;
	}

	protected override void SetActivatedInputBack()
	{
		// Back input is ignored, so only the timer closes the popup.
		_IsActivatedInputBack = false;
	}

	protected override void SetChild()
	{
		base.SetChild();

		_btnPopUpBg = FindChildComponent<BTButton>(transform, "_btnPopUpBg");
		_txtMent = FindChildComponent<UIText>(_btnPopUpBg.transform, "_txtMent");
	}

	public void Setup(int missionCode, float showTime, System.Action response = null)
	{
		if(_txtMent != null)
		{
			_txtMent.SetText(missionCode, "description");
		}

		_showTime = showTime;
		_Response = response;

		Open();
	}

	void LateUpdate()
	{
		if (_isOpened && _show)
		{
			// Real time is used, so a paused or scaled game clock does not stretch the display.
			// For example, showTime 3 closes the popup on the first frame more than 3 s after the
			// clock started.
			if (Time.realtimeSinceStartup - _openTime > _showTime)
			{
				if (_Response != null)
				{
					_Response();
					_Response = null;
				}

				Close();
			}
		}

		// The clock starts on the first frame when the popup may show; before that, the close
		// check above never runs.
		if (!_show)
		{
			if (SceneManager.Instance.IsFieldScene() && !FieldPlayManager.Instance._FieldLoadingComplete)
			{
				_show = false;
			}
            else
            {
                _show = true;
				_openTime = Time.realtimeSinceStartup;
            }
		}
	}

	protected override void CloseProccess()
	{
		UIControlManager.Instance.DestroyUIContainer(GetDefaultName());
	}

	protected void OnDisable()
	{
	}
	#endregion
}
