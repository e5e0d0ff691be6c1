/// <summary>
/// Basilisk: the common monster Stun state.
/// </summary>
public class BasiliskStunState : MonsterStunState
{
	public BasiliskStunState(MonsterRootBase owner) : base(owner)
	{
	}
}
