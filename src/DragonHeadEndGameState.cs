using UnityEngine;

/// <summary>
/// The stage is over: the dragon head idles.
/// </summary>
public class DragonHeadEndGameState : DragonHeadBaseState
{
	public DragonHeadEndGameState(ObjectBase owner) : base(owner)
	{
	}

	public override void Enter()
	{
		_owner._AnimationController.Play("idle", WrapMode.Loop);
	}
}
