/*
 * Black orc shaman chase state using the shared monster chase behavior unchanged.
 */
using UnityEngine;

public class BlackOrcShamanChaseState : MonsterChaseState
{
	public BlackOrcShamanChaseState(MonsterRootBase owner) : base(owner)
	{
	}
}
