/// <summary>
/// Shaman next-action state; the choice of next action is inherited unchanged.
/// </summary>
public class BlackOrcShamanNextActionThinkState : MonsterNextActionThinkState
{
	public BlackOrcShamanNextActionThinkState(MonsterRootBase owner) : base(owner)
	{
	}
}
