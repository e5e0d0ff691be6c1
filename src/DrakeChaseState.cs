/*
 * Drake chase state; all behaviour is inherited from MonsterChaseState.
 */
using UnityEngine;
using Constants;

public class DrakeChaseState : MonsterChaseState
{ 
	public DrakeChaseState(MonsterRootBase owner) : base(owner)
	{
	}
}
