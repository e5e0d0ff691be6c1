/// <summary>
/// Werewolf knock-back state that only passes its owner to MonsterKnockBackState.
/// </summary>
public class WereWolfKnockBackState : MonsterKnockBackState
{
	public WereWolfKnockBackState(MonsterRootBase owner) : base(owner)
	{

	}
}
