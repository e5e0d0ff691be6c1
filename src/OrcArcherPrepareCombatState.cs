/// <summary>
/// Prepare-combat state; all of its behaviour comes from MonsterPrepareCombatState.
/// </summary>
public class OrcArcherPrepareCombatState : MonsterPrepareCombatState
{
    public OrcArcherPrepareCombatState(MonsterRootBase owner) : base(owner)
    {
    }
}
