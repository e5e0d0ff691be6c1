/*
 * Orc soldier idle state with MonsterIdleState's behaviour unchanged.
 */
using UnityEngine;

public class OrcSoldierIdleState :	MonsterIdleState
{
	public OrcSoldierIdleState(MonsterRootBase owner) : base(owner) { }
}
