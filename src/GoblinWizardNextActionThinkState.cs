/// <summary>
/// Wizard next-action state, inheriting MonsterNextActionThinkState behaviour unchanged.
/// </summary>
public class GoblinWizardNextActionThinkState : MonsterNextActionThinkState
{
	public GoblinWizardNextActionThinkState(MonsterRootBase owner) : base(owner)
	{}
}
