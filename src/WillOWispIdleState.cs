/*
 * WillOWisp idle state whose Enter only runs MonsterIdleState's own Enter.
 */
using UnityEngine;

public class WillOWispIdleState : MonsterIdleState
{
	public WillOWispIdleState(MonsterRootBase owner) : base(owner)
	{

	}

	public override void Enter()
	{
		base.Enter();
	}
}
