/// <summary>
/// Kobold archer: the common monster NextActionThink state.
/// </summary>
public class KoboldArcherNextActionThinkState : MonsterNextActionThinkState
{
	public KoboldArcherNextActionThinkState(MonsterRootBase owner) : base(owner)
	{
	}
}
