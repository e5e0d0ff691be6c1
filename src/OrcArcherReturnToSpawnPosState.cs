/*
 * Orc archer return-to-spawn state, inheriting everything from the shared monster version.
 */
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;
public class OrcArcherReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
	public OrcArcherReturnToSpawnPosState(MonsterRootBase owner) : base(owner)
	{
	}
}
