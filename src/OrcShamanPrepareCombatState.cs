/*
 * Orc shaman combat-preparation state that only forwards its owner to the base.
 */
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class OrcShamanPrepareCombatState : MonsterPrepareCombatState
{
	public OrcShamanPrepareCombatState(MonsterRootBase owner) : base(owner)
	{
	}
}
