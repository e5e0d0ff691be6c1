/// <summary>
/// The hero died: the run fails.
/// </summary>
public class ModeDailyDungeonHeroDie : ModeDailyDungeonStateBase
{
	public override void Enter()
	{
		_Manager.SetPlay(false);
		_Manager.SetResult(ModeDailyDungeonConstants.ResultType.GameFail);
		ChangeState(ModeDailyDungeonConstants.ModeDailyDungeonStateType.GameOver);
	}
}
