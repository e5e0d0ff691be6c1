/// <summary>
/// The clock ran out while the defense object stood: the run succeeds.
/// </summary>
public class ModeDailyDungeonTimeOver : ModeDailyDungeonStateBase
{
	public override void Enter()
	{
		_Manager.SetPlay(false);
		_Manager.SetResult(ModeDailyDungeonConstants.ResultType.GameSuccess);
		ChangeState(ModeDailyDungeonConstants.ModeDailyDungeonStateType.GameOver);
	}
}
