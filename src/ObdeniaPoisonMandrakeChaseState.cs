/*
 * Poison mandrake chase state with ObdeniaMonsterChaseState's behaviour unchanged.
 */
using UnityEngine;

public class ObdeniaPoisonMandrakeChaseState :	ObdeniaMonsterChaseState
{
	public ObdeniaPoisonMandrakeChaseState(MonsterRootBase owner): base(owner)	{	}
}
