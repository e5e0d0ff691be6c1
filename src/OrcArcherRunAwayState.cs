/*
 * Orc archer flee state; the constructor only forwards the owner to MonsterRunAwayState.
 */
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// 도망상태
public class OrcArcherRunAwayState : MonsterRunAwayState
{
	public OrcArcherRunAwayState(MonsterRootBase owner) : base(owner)
	{
	}
}
