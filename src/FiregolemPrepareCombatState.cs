/// <summary>
/// Fire golem prepare-combat state; all behaviour comes from MonsterPrepareCombatState.
/// </summary>
public class FiregolemPrepareCombatState : MonsterPrepareCombatState
{
	public FiregolemPrepareCombatState(MonsterRootBase owner) : base(owner)
	{
	}
}
