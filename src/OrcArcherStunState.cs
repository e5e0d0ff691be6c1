/*
 * Orc archer stun state that relies entirely on MonsterStunState.
 */
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

using OBTARIX;

// 스턴상태
public class OrcArcherStunState : MonsterStunState
{
	public OrcArcherStunState(MonsterRootBase owner) : base(owner)
	{
	}
}
