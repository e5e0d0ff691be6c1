/*
 * Orc soldier attack delay state with MonsterAttackDelayState's behaviour unchanged.
 */
using UnityEngine;
using OBTARIX;

public class OrcSoldierAttackDelayState :	MonsterAttackDelayState
{
	public OrcSoldierAttackDelayState(MonsterRootBase owner) : base(owner) { }
}
