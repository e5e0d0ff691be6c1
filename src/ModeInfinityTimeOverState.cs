/// <summary>
/// The round's clock ran out: the run is over.
/// </summary>
public class ModeInfinityTimeOverState : ModeInfinityState
{
	public override void Enter()
	{
		_Manager.SetRoundResultState(ModeInfinityManager.RoundResult.TimeOver);
	}

	public override void Update()
	{
		_Manager.ChangeState(ModeInfinityStateType.GameOver);
	}
}
