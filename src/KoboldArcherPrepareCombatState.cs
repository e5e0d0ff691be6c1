/// <summary>
/// Kobold archer: the common monster PrepareCombat state.
/// </summary>
public class KoboldArcherPrepareCombatState : MonsterPrepareCombatState
{
	public KoboldArcherPrepareCombatState(MonsterRootBase owner) : base(owner)
	{
	}
}
