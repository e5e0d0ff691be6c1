/*
 * Attack delay state for the worm; it turns trace movement off during the delay.
 */
using UnityEngine;


public class PurpleWormAttackDelayState : MonsterAttackDelayState 
{
	public PurpleWormAttackDelayState(MonsterRootBase owner) : base(owner) 
	{
		_isTraceMove = false;
	}
}
