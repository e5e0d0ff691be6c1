/*
 * Orc shaman next-action state, with all decision logic in MonsterNextActionThinkState.
 */
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// 몹의 행동 생각
public class OrcShamanNextActionThinkState : MonsterNextActionThinkState
{
	public OrcShamanNextActionThinkState(MonsterRootBase owner) : base(owner)
	{
	}
}
