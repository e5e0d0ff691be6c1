/// <summary>
/// The run is over: opens the result screen and reports the result to the server, whose reply fills the screen
/// and then shows it.
/// </summary>
public class ModeDailyDungeonGameOver : ModeDailyDungeonStateBase
{
	public override void Enter()
	{
		_Manager.SetGameOver(true);
		_Manager.SetPlay(false);
		// No text of the game names a mode-end banner: 0 hides it.
		UIModeResultDailyDungeon result = UIModeResultDailyDungeon.Create(0);
		_Manager.RequestDailyDungeonResult(_Manager._ResultType == ModeDailyDungeonConstants.ResultType.GameSuccess, (isSuccess) =>
		{
			if (isSuccess)
			{
				result.SetResultUI(_Manager._ResultType);
			}
		});
	}
}
