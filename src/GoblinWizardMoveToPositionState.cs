/// <summary>
/// Wizard move-to-position state, inheriting MonsterMoveToPositionState behaviour unchanged.
/// </summary>
public class GoblinWizardMoveToPositionState : MonsterMoveToPositionState
{
	public GoblinWizardMoveToPositionState(MonsterRootBase owner) : base(owner)
	{}
}
