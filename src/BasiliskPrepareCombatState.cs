/// <summary>
/// Basilisk: the common monster PrepareCombat state.
/// </summary>
public class BasiliskPrepareCombatState : MonsterPrepareCombatState
{
	public BasiliskPrepareCombatState(MonsterRootBase owner) : base(owner)
	{
	}
}
