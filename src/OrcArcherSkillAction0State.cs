/*
 * Orc archer slot-0 skill state, built on MonsterSkillAction5Base with no overrides of its own.
 */
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

using OBTARIX;

public class OrcArcherSkillAction0State : MonsterSkillAction5Base
{
	public OrcArcherSkillAction0State(MonsterRootBase owner) : base(owner)
	{
	}
}
