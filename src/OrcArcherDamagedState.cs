/*
 * Orc archer damaged state, adding nothing to the shared MonsterDamagedState.
 */
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// 데미지상태
public class OrcArcherDamagedState : MonsterDamagedState
{
	public OrcArcherDamagedState(MonsterRootBase owner) : base(owner)
	{
	}
}
