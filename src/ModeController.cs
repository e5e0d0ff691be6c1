/// <summary>
/// Map controller of a mode map (the daily dungeon): the map's zones, map objects and spawn groups
/// start when the mode has loaded it, and the map then plays.
/// </summary>
public class ModeController : MapControllerBase
{
	protected override void Init()
	{
		StageCommandController.Instance.AddStageCommander(this);

		base.Init();

		// 다시 LoadComplete 되어도 초기화하지 않는다.
		_StageState = Constants.StageState.Play;
	}
}
