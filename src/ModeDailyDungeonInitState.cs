/// <summary>
/// Builds the dungeon: table data, mode controller, hero and spawn objects.
/// </summary>
public class ModeDailyDungeonInitState : ModeDailyDungeonStateBase
{
	public override void Enter()
	{
		_Manager.InitDailyDungeon();
	}
}
