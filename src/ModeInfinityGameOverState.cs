/// <summary>
/// The run ended by death or time: the monsters go and the game-over screen opens.
/// </summary>
public class ModeInfinityGameOverState : ModeInfinityState
{
	public override void Enter()
	{
		_Manager.ArenaFloorAtkEnable(false);
		_Manager.ClearAllActor();
		_Manager.CreateUIModeGameOver();
	}
}
