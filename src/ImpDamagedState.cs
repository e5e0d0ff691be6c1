/*
 * Imp damaged state; all behaviour comes unchanged from MonsterDamagedState.
 */
using UnityEngine;

public class ImpDamagedState : MonsterDamagedState
{
	public ImpDamagedState(MonsterRootBase owner) : base(owner)
	{
	}
}
