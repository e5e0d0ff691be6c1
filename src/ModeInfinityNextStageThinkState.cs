/// <summary>
/// The round is cleared: scores it, then either sets up the next round or ends with the result.
/// </summary>
public class ModeInfinityNextStageThinkState : ModeInfinityState
{
	public override void Enter()
	{
		_Manager.AddCurrentRoundScore();
		_Manager.AddTimeBonusScore();
	}

	public override void Update()
	{
		_Manager.ChangeState(_Manager.IsLastRound() ? ModeInfinityStateType.Result : ModeInfinityStateType.NextStageSetup);
	}
}
