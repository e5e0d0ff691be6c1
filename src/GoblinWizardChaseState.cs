/// <summary>
/// Wizard chase state that inherits all behaviour from MonsterChaseState unchanged.
/// </summary>
public class GoblinWizardChaseState : MonsterChaseState
{
	public GoblinWizardChaseState(MonsterRootBase owner) : base(owner)
	{}
}
