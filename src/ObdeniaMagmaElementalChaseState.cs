/*
 * Obdenia magma elemental chase state, behaving exactly as ObdeniaMonsterChaseState does.
 */
using UnityEngine;

public class ObdeniaMagmaElementalChaseState : ObdeniaMonsterChaseState
{
	public ObdeniaMagmaElementalChaseState(MonsterRootBase owner): base(owner)
	{
	}
}
