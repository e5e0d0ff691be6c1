/*
 * Orc shaman idle state, inheriting everything from MonsterIdleState.
 */
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class OrcShamanIdleState : MonsterIdleState
{
	public OrcShamanIdleState(MonsterRootBase owner) : base(owner)
	{
	}
}
