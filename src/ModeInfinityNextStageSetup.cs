/// <summary>
/// Moves to the next round (or the round jumped to) and readies it.
/// </summary>
public class ModeInfinityNextStageSetup : ModeInfinityState
{
	public override void Enter()
	{
		if (_Manager._IsJump)
		{
			_Manager.CalculateJumpReward();
		}
		_Manager.NextRoundInfinity();
		_Manager.ResetJump();
		_Manager.SetFirstRound(false);
	}

	public override void Update()
	{
		_Manager.ChangeState(ModeInfinityStateType.Ready);
	}
}
