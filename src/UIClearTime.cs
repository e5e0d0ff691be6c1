/*
 * Reads the stage's clear time from FieldPlayManager every frame and writes it as minutes and
 * seconds, changing the text only when the whole second changes.
 */
using UnityEngine;

/// <summary>
/// The play time of the stage on the field HUD (upper center), as FieldPlayManager counts it.
/// </summary>
public class UIClearTime : UIContainerBase
{
	protected Transform _upperCenterContainer;
	protected SpriteText _txtTime;
	/// <summary>
	/// -1 matches no real time, so the first SetTime(0) in Setup writes the text.
	/// </summary>
	protected int _shownSeconds = -1;

	public static string GetDefaultName()
	{
		return "UIClearTime";
	}

	public static UIClearTime Create()
	{
		UIClearTime container = UIContainerBase.Create<UIClearTime>(GetDefaultName(), 351075);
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

		_upperCenterContainer = transform.FindChild("_upperCenterContainer");
		if (_upperCenterContainer == null)
			_upperCenterContainer = transform;
		_txtTime = FindChildComponent<SpriteText>(_upperCenterContainer, "_txtTime");
	}

	public void Setup()
	{
		// Anchoring happens only when a separate container was found, never on the root transform.
		if (_upperCenterContainer != transform)
			UIContainerBase.SetAnchorPosition(_upperCenterContainer, UIConstants.Anchor.Upper_Center);
		SetTime(0);
		Open();
	}

	protected void SetTime(int seconds)
	{
		if (seconds == _shownSeconds || _txtTime == null)
			return;

		_shownSeconds = seconds;
		// E.g. 125 seconds shows "02:05"; at 100 minutes or more, the minute part grows past two
		// digits.
		_txtTime.Text = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
	}

	protected void Update()
	{
		Constants.StagePlayingInfo info = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo;
		if (info != null)
			SetTime(info.GetClearTime());
	}
}
