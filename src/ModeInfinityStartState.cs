/// <summary>
/// Opens the input and the spawn timer, then the round is played.
/// </summary>
public class ModeInfinityStartState : ModeInfinityState
{
	public override void Enter()
	{
		SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);
		_Manager.SetSpawnTime();
		_Manager.ArenaFloorAtkEnable(true);
	}

	public override void Update()
	{
		_Manager.ChangeState(ModeInfinityStateType.Play);
	}
}
