/*
 * Drake think state; all behaviour comes from MonsterNextActionThinkState.
 */
using UnityEngine;
using Constants;

public class DrakeNextActionThinkState : MonsterNextActionThinkState
{
	public DrakeNextActionThinkState(MonsterRootBase owner) : base(owner)
	{
	}

}
