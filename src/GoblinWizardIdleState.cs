/// <summary>
/// Wizard idle state; all behaviour comes from MonsterIdleState unchanged.
/// </summary>
public class GoblinWizardIdleState : MonsterIdleState
{
	public GoblinWizardIdleState(MonsterRootBase owner) : base(owner)
	{}
}
