/// <summary>
/// The defense object was destroyed: the run fails; its camera move ends in GameOver.
/// </summary>
public class ModeDailyDungeonFailDefenseObject : ModeDailyDungeonStateBase
{
	public override void Enter()
	{
		_Manager.SetPlay(false);
		_Manager.SetResult(ModeDailyDungeonConstants.ResultType.GameFail);
	}
}
