/// <summary>
/// Werewolf stun state that only passes its owner to MonsterStunState.
/// </summary>
public class WereWolfStunState : MonsterStunState
{
	public WereWolfStunState(MonsterRootBase owner) : base(owner)
	{

	}
}
