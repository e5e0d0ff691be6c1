/// <summary>
/// Creates the play HUD and controls, sets the clock from the dungeon's time limit, and starts.
/// </summary>
public class ModeDailyDungeonReady : ModeDailyDungeonStateBase
{
	public override void Enter()
	{
		_Manager.InitGamePlayUI();
		ModeDailyDungeonPlay.SetRemainTime(_Manager.TableData.TimeLimit != null ? _Manager.TableData.TimeLimit._Value : 0);
	}

	public override void Update()
	{
		ChangeState(ModeDailyDungeonConstants.ModeDailyDungeonStateType.Start);
	}
}
