/*
 * Orc soldier next-action-think state with MonsterNextActionThinkState's behaviour unchanged.
 */
using UnityEngine;

using OBTARIX;

public class OrcSoldierNextActionThinkState :	MonsterNextActionThinkState
{
	public OrcSoldierNextActionThinkState(MonsterRootBase owner): base(owner) { }
}
