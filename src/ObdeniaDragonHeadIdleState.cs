/// <summary>
/// Party-play idle: only the net master picks targets; the other clients wait for its order.
/// </summary>
public class ObdeniaDragonHeadIdleState : DragonHeadIdleState
{
	public ObdeniaDragonHeadIdleState(ObjectBase owner) : base(owner)
	{
	}

	public override void Update()
	{
		if (ObdeniaDragonHeadReadyOrderState.IsPlayByOrder(_owner))
		{
			_owner.ChangeState(Constants.ObjectState.CommonReadyOrder);
			return;
		}
		base.Update();
	}
}
