/*
 * Orc shaman flee state, inheriting everything from MonsterRunAwayState.
 */
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// 도망상태
public class OrcShamanRunAwayState : MonsterRunAwayState
{
	public OrcShamanRunAwayState(MonsterRootBase owner) : base(owner)
	{
	}
}
