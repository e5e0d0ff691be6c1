/// <summary>
/// Party-play attack delay: a client that is not the net master waits for the order instead.
/// </summary>
public class ObdeniaDragonHeadAttackDelayState : DragonHeadAttackDelayState
{
	public ObdeniaDragonHeadAttackDelayState(ObjectBase owner) : base(owner)
	{
	}

	public override void Update()
	{
		if (_attackDelay < 0f && ObdeniaDragonHeadReadyOrderState.IsPlayByOrder(_owner))
		{
			_owner.ChangeState(Constants.ObjectState.CommonReadyOrder);
			return;
		}
		base.Update();
	}
}
