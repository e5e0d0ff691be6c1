/// <summary>
/// Wizard combat-preparation state, inheriting MonsterPrepareCombatState behaviour unchanged.
/// </summary>
public class GoblinWizardPrepareCombatState : MonsterPrepareCombatState
{
	public GoblinWizardPrepareCombatState(MonsterRootBase owner) : base(owner)
	{}
}
