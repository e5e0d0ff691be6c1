/// <summary>
/// The run is over: reports the result to the server, whose reply fills the result screen.
/// </summary>
public class ModeDailyDungeonGameOver : ModeDailyDungeonStateBase
{
	public override void Enter()
	{
		_Manager.SetGameOver(true);
		_Manager.SetPlay(false);
		_Manager.RequestDailyDungeonResult(_Manager._ResultType == ModeDailyDungeonConstants.ResultType.GameSuccess);
	}
}
