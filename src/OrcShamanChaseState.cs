/*
 * Orc shaman chase state that adds nothing to MonsterChaseState.
 */
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

using Constants;

// 몬스터 추적, 공격
public class OrcShamanChaseState : MonsterChaseState
{
	public OrcShamanChaseState(MonsterRootBase owner) : base(owner)
	{
	}
}
