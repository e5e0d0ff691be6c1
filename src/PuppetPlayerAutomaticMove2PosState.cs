using UnityEngine;

/// <summary>
/// The other user dashes to a building: the puppet runs to the act position at the dash speed
/// of the data table.
/// </summary>
public class PuppetPlayerAutomaticMove2PosState : PuppetPlayerRunState
{
	public PuppetPlayerAutomaticMove2PosState(PuppetStateHandler handler) : base(handler)
	{
	}

	public override void Enter()
	{
		base.Enter();
		SetDash();
	}
}
