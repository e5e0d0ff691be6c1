/*
 * Damaged state for the treant; all behaviour comes from MonsterDamagedState.
 */
using UnityEngine;

public class TreantDamagedState : MonsterDamagedState
{
	public TreantDamagedState(MonsterRootBase owner) : base(owner){}
}
