/// <summary>
/// Werewolf damaged state that only passes its owner to MonsterDamagedState.
/// </summary>
public class WereWolfDamagedState : MonsterDamagedState
{
	public WereWolfDamagedState(MonsterRootBase owner) : base(owner)
	{

	}
}
