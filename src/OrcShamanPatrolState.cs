/*
 * Orc shaman patrol state, adding nothing to MonsterPatrolState.
 */
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class OrcShamanPatrolState : MonsterPatrolState
{
	public OrcShamanPatrolState(MonsterRootBase owner) : base(owner)
	{
	}
}
