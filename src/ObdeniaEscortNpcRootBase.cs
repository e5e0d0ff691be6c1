/// <summary>
/// An escorted NPC in party play: besides its own escort behaviour, it takes the states and
/// targets that the party's net master sends for it.
/// </summary>
public class ObdeniaEscortNpcRootBase : EscortNpc
{
	public void SyncChangeState(Constants.ObjectState stateKey, params object[] args)
	{
		if (_StateMachine._CurrentKey == Constants.ObjectState.ActorDie || !_StateMachine.IsExistKey(stateKey))
			return;

		// 생성 전이면 생성 후에 바뀌도록 예약한다.
		if (_IsCompleteCreate)
		{
			_StateMachine.ChangeState(stateKey, args);
			_CurrentStateKey = _StateMachine._CurrentKey;
		}
		else
		{
			_StateMachine.SetNextState(stateKey, args);
		}
	}

	public void SyncChangeTarget(ObjectBase newTarget)
	{
		_PreviousTargetObject = _TargetObject;
		_TargetObject = newTarget;
	}
}
