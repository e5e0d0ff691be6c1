/*
 * Orc archer attack-delay state that marks itself as an animation-type state when constructed.
 */
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class OrcArcherAttackDelayState : MonsterAttackDelayState
{
	public OrcArcherAttackDelayState(MonsterRootBase owner) : base(owner)
	{
		_stateType = StateType.Animation;
	}
}
