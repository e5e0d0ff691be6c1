using Constants;

/// <summary>
/// Announces the round and loads its monsters, then the round starts.
/// </summary>
public class ModeInfinityReadyState : ModeInfinityState
{
	public override void Enter()
	{
		_Manager.CreateCurrentRoundUI(_Manager.GetCurRound(), ModeUIType.ModeInfinity);
		_Manager.AwakeMonster(() =>
		{
			SingletonGameObjectBase<ModeInfinityManager>.Instance.ChangeState(ModeInfinityStateType.Start);
		});
	}
}
