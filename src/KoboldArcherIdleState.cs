/// <summary>
/// Kobold archer: the common monster Idle state.
/// </summary>
public class KoboldArcherIdleState : MonsterIdleState
{
	public KoboldArcherIdleState(MonsterRootBase owner) : base(owner)
	{
	}
}
