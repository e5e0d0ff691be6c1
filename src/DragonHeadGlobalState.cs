/// <summary>
/// Global state of the dragon head trap: once the stage is complete the trap goes to its end
/// state.
/// </summary>
public class DragonHeadGlobalState : DragonHeadBaseState
{
	public DragonHeadGlobalState(ObjectBase owner) : base(owner)
	{
	}

	public override void Update()
	{
		if (_owner.IsStageComplete() && _owner._StateMachine._CurrentKey != Constants.ObjectState.CommonEnd)
		{
			_owner.ChangeState(Constants.ObjectState.CommonEnd);
		}
	}
}
