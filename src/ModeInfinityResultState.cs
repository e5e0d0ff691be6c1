/// <summary>
/// Every round is cleared: the remaining monsters go and the result screen opens.
/// </summary>
public class ModeInfinityResultState : ModeInfinityState
{
	public override void Enter()
	{
		_Manager.SetRoundResultState(ModeInfinityManager.RoundResult.None);
		_Manager.ClearAllActor();
		_Manager.CreateUIModeResultInfinity();
	}
}
