/// <summary>
/// Werewolf death state that only passes its owner to MonsterDieState.
/// </summary>
public class WereWolfDieState : MonsterDieState
{
	public WereWolfDieState(MonsterRootBase owner) : base(owner)
	{

	}
}
