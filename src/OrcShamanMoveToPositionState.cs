/*
 * Orc shaman move-to-position state that only forwards its owner to the base.
 */
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// 지정위치로 이동
public class OrcShamanMoveToPositionState : MonsterMoveToPositionState
{
	public OrcShamanMoveToPositionState(MonsterRootBase owner) : base(owner)
	{
	}
}
