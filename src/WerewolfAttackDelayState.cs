/// <summary>
/// Werewolf attack-delay state that only passes its owner to MonsterAttackDelayState.
/// </summary>
public class WereWolfAttackDelayState : MonsterAttackDelayState
{
	public WereWolfAttackDelayState(MonsterRootBase owner) : base(owner)
	{

	}
}
