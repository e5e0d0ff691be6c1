/// <summary>
/// Basilisk: the common monster NextActionThink state.
/// </summary>
public class BasiliskNextActionThinkState : MonsterNextActionThinkState
{
	public BasiliskNextActionThinkState(MonsterRootBase owner) : base(owner)
	{
	}
}
