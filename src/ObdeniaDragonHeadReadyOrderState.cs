using UnityEngine;

/// <summary>
/// Waits for the net master's order; on the master itself it returns to idle.
/// </summary>
public class ObdeniaDragonHeadReadyOrderState : DragonHeadBaseState
{
	public ObdeniaDragonHeadReadyOrderState(ObjectBase owner) : base(owner)
	{
	}

	/// <summary>
	/// False only for the net master while the stage runs: every other client plays by order.
	/// </summary>
	public static bool IsPlayByOrder(DragonHead owner)
	{
		if (owner != null && !owner.IsStageComplete() && SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster)
		{
			return false;
		}
		return true;
	}

	public override void Enter()
	{
		_owner._AnimationController.Play("idle", WrapMode.Loop);
	}

	public override void Update()
	{
		if (!IsPlayByOrder(_owner))
		{
			_owner.ChangeState(Constants.ObjectState.CommonIdle);
		}
	}
}
