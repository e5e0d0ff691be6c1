/*
 * Magma jelly chase state that adds nothing to MonsterChaseState's behaviour.
 */
using UnityEngine;

public class MagmaJellyChaseState : MonsterChaseState
{
	public MagmaJellyChaseState(MonsterRootBase owner): base(owner)
	{	
	}
}
