/// <summary>
/// Wizard patrol state; all behaviour comes from MonsterPatrolState unchanged.
/// </summary>
public class GoblinWizardPatrolState : MonsterPatrolState
{
	public GoblinWizardPatrolState(MonsterRootBase owner) : base(owner)
	{}
}
