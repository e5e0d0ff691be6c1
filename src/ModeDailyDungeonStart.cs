/// <summary>
/// Opens the input and lets the spawns run, then the play begins.
/// </summary>
public class ModeDailyDungeonStart : ModeDailyDungeonStateBase
{
	public override void Enter()
	{
		SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);
		_Manager.SetGameOver(false);
		_Manager.SetPlay(true);
	}

	public override void Update()
	{
		ChangeState(ModeDailyDungeonConstants.ModeDailyDungeonStateType.Play);
	}
}
