/*
 * Land shark damaged state, inheriting all behaviour from MonsterDamagedState.
 */
using UnityEngine;

public class LandSharkDamagedState : MonsterDamagedState
{
	public LandSharkDamagedState(MonsterRootBase owner) : base(owner) { }
}
