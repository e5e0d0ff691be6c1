/// <summary>
/// Friend requests wait for an answer.
/// </summary>
public class AlertFriendInvite : AlertReportedBase
{
	public AlertFriendInvite() : base(Constants.AlertType.FriendInvite, ContentsExcuteManager.ContentsType.FriendWindow)
	{
	}

	public override bool SetNewCondition()
	{
		return SingletonGameObjectBase<FriendManager>.Instance.IsAlert(_AlertType);
	}
}
