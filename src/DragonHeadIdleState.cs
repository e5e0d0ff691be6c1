using UnityEngine;

/// <summary>
/// The dragon head waits for a target in its threat list, then breathes fire.
/// </summary>
public class DragonHeadIdleState : DragonHeadBaseState
{
	public DragonHeadIdleState(ObjectBase owner) : base(owner)
	{
	}

	public override void Enter()
	{
		_owner._AnimationController.Play("idle", WrapMode.Loop);
	}

	public override void Update()
	{
		if (_owner.SettingTarget())
		{
			_owner.ChangeState(Constants.ObjectState.CommonAttack);
		}
	}
}
