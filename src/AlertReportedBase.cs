/// <summary>
/// An alert whose state another part of the game reports (a count of rewards waiting, unread
/// mail...); it shows while the report holds, and a tap opens the content that settles it.
/// </summary>
public abstract class AlertReportedBase : AlertBase
{
	private readonly ContentsExcuteManager.ContentsType _contentsType;

	protected AlertReportedBase(Constants.AlertType alertType, ContentsExcuteManager.ContentsType contentsType) : base(alertType)
	{
		_contentsType = contentsType;
	}

	public override bool IsAlertableCondition()
	{
		return SetNewCondition();
	}

	public override void OnClickAlert()
	{
		SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(_contentsType);
	}

	public override void OnCloseContent()
	{
	}
}
