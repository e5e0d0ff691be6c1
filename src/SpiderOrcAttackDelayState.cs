/*
 * Adds no behavior: an attack-delay state that uses BossMonsterAttackDelayState as is.
 */
using UnityEngine;

public class SpiderOrcAttackDelayState : BossMonsterAttackDelayState
{
	public SpiderOrcAttackDelayState(MonsterRootBase owner) : base(owner)
	{
		
	}
}
