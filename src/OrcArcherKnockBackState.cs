/*
 * Orc archer knockback state that only forwards its owner to MonsterKnockBackState.
 */
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// 뒤로밀림 상태
public class OrcArcherKnockBackState : MonsterKnockBackState
{
	public OrcArcherKnockBackState(MonsterRootBase owner) : base(owner)
	{
	}
}
