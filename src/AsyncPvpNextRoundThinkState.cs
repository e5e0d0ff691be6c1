/// <summary>
/// The round is decided: a match is one round, so the result follows.
/// </summary>
public class AsyncPvpNextRoundThinkState : AsyncPvpState
{
	public override void Update()
	{
		_Manager.ChangeState(AsyncPvpStateType.Result);
	}
}
