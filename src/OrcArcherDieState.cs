/*
 * Orc archer death state; all behaviour comes from MonsterDieState.
 */
using Debug = UnityEngine.Debug;

using Constants;

// 죽음상태
public class OrcArcherDieState : MonsterDieState
{
	public OrcArcherDieState(MonsterRootBase owner) : base(owner)
	{
	}
}
