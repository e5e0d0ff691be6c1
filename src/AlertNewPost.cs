/// <summary>
/// Unread mail is in the mailbox.
/// </summary>
public class AlertNewPost : AlertReportedBase
{
	public AlertNewPost() : base(Constants.AlertType.NewPost, ContentsExcuteManager.ContentsType.PostWindow)
	{
	}

	public override bool SetNewCondition()
	{
		return ProtocolManager.Instance.postProtocol._IsExistUnreadPost;
	}
}
