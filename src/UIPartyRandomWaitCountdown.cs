/*
 * Shows a waiting popup that counts up the time since it was set up, as minutes and seconds, and
 * Update refreshes it every frame. The back key runs Cancel, and closing destroys the container.
 */
using UnityEngine;

public class UIPartyRandomWaitCountdown : UIWaitCountdownBase
{
	float _startTime;

	public static string GetDefaultName()
	{
		return "UIPartyRandomWaitCountdown";
	}

	public static UIPartyRandomWaitCountdown Create(string title, System.Action cancelAction = null)
	{
		UIPartyRandomWaitCountdown ui = UIContainerBase.Create<UIPartyRandomWaitCountdown>(GetDefaultName(), UIGroupConstants.UIGroup.TemporaryNotification);
		ui.Setup(title, cancelAction);

		return ui;
	}

	protected override void SetActivatedInputBack()
	{
		// Will Override (set _IsActivatedInputBack)
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		Cancel();
	}

	protected override void CloseProccess()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	public void Setup(string title, System.Action cancelAction)
	{
		// The start time is recorded before the first UpdateElapsedTime call, so the first frame
		// shows "00 : 00".
		_startTime = Time.time;

		Setup(title, 0, null, cancelAction);
		UpdateElapsedTime();

		Open();
		UIContainerRoot.TransformEffect(this.transform);
	}

	void UpdateElapsedTime()
	{
		float elapsedTime = Time.time - _startTime;
		// The elapsed time is truncated to whole seconds; for example, 125.7 s gives 125, shown as
		// "02 : 05". Past 99 minutes the minute field grows to three digits.
		_txtCountdown.Text = ((int)elapsedTime / 60).ToString("00") + " : " + ((int)elapsedTime % 60).ToString("00");
	}

	void Update()
	{
		UpdateElapsedTime();
	}
}
