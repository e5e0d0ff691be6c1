/*
 * Magma jelly global state, behaving exactly as MonsterGlobalState does.
 */
using UnityEngine;

public class MagmaJellyGlobalState : MonsterGlobalState
{
	public MagmaJellyGlobalState(MonsterRootBase owner): base(owner)
	{	
	}
}
