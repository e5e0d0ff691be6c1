/// <summary>
/// The hero died: the run is over.
/// </summary>
public class ModeInfinityDeathState : ModeInfinityState
{
	public override void Enter()
	{
		_Manager.SetRoundResultState(ModeInfinityManager.RoundResult.Death);
	}

	public override void Update()
	{
		_Manager.ChangeState(ModeInfinityStateType.GameOver);
	}
}
