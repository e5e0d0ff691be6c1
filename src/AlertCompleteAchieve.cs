/// <summary>
/// Achievement rewards wait to be taken.
/// </summary>
public class AlertCompleteAchieve : AlertReportedBase
{
	public AlertCompleteAchieve() : base(Constants.AlertType.ClearArchievement, ContentsExcuteManager.ContentsType.AchieveWindow)
	{
	}

	public override bool SetNewCondition()
	{
		return SingletonGameObjectBase<AchievementManager>.Instance.IsAlert(_AlertType);
	}
}
