/// <summary>
/// Daily mission rewards wait to be taken.
/// </summary>
public class AlertClearDailyMission : AlertReportedBase
{
	public AlertClearDailyMission() : base(Constants.AlertType.ClearDailyMission, ContentsExcuteManager.ContentsType.DailyMission)
	{
	}

	public override bool SetNewCondition()
	{
		return SingletonGameObjectBase<AchievementManager>.Instance.IsAlert(_AlertType);
	}
}
