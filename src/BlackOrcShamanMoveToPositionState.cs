/// <summary>
/// Shaman move-to-position state with the shared monster movement behavior unchanged.
/// </summary>
public class BlackOrcShamanMoveToPositionState : MonsterMoveToPositionState
{
	public BlackOrcShamanMoveToPositionState(MonsterRootBase owner) : base(owner)
	{
	}
}
