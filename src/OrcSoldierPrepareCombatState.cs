/// <summary>
/// Orc soldier prepare-combat state that only passes its owner to the base.
/// </summary>
public class OrcSoldierPrepareCombatState :	MonsterPrepareCombatState
{
	public OrcSoldierPrepareCombatState(MonsterRootBase owner): base(owner)	{	}
}
