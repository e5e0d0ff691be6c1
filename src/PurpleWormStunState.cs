/// <summary>
/// Worm stun; all behaviour comes from MonsterStunState.
/// </summary>
public class PurpleWormStunState : MonsterStunState
{
	public PurpleWormStunState(MonsterRootBase owner) : base(owner)
	{
	}
}
