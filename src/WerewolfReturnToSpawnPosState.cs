/// <summary>
/// Werewolf return-to-spawn state that only passes its owner to MonsterReturnToSpawnPosState.
/// </summary>
public class WereWolfReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
	public WereWolfReturnToSpawnPosState(MonsterRootBase owner) : base(owner)
	{

	}
}
