/// <summary>
/// Wizard run-away state; all behaviour comes from MonsterRunAwayState unchanged.
/// </summary>
public class GoblinWizardRunAwayState : MonsterRunAwayState
{
	public GoblinWizardRunAwayState(MonsterRootBase owner) : base(owner)
	{}
}
