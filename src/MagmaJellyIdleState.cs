/*
 * Magma jelly idle state with MonsterIdleState's behaviour unchanged.
 */
using UnityEngine;
using Constants;

public class MagmaJellyIdleState : MonsterIdleState
{
	public MagmaJellyIdleState(MonsterRootBase owner): base(owner)
	{	
	}
}
