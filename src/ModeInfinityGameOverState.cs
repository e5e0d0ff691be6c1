/// <summary>
/// The run ended by death or time: the monsters go, the game-over banner plays and the result
/// screen opens, which reports the run to the server.
/// </summary>
public class ModeInfinityGameOverState : ModeInfinityState
{
	public override void Enter()
	{
		_Manager.ArenaFloorAtkEnable(false);
		_Manager.ClearAllActor();
		_Manager.CreateUIModeGameOver();
		_Manager.CreateUIModeResultInfinity();
	}
}
