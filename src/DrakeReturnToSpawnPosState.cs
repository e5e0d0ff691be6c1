/*
 * Drake return-to-spawn state, using MonsterReturnToSpawnPosState unchanged.
 */
using UnityEngine;





public class DrakeReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
	public DrakeReturnToSpawnPosState(MonsterRootBase owner) : base(owner)
	{
		
	}
}
