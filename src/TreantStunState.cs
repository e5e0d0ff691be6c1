/*
 * Stun state for the treant, all behaviour inherited from MonsterStunState.
 */
using UnityEngine;

public class TreantStunState : MonsterStunState
{
	public TreantStunState(MonsterRootBase owner) : base(owner){}
}
