/// <summary>
/// Setting up another round: the match has one round, so the fight goes on at once.
/// </summary>
public class AsyncPvpNextRoundSetupState : AsyncPvpState
{
	public override void Update()
	{
		_Manager.ChangeState(AsyncPvpStateType.Start);
	}
}
