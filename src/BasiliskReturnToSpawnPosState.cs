/// <summary>
/// Basilisk: the common monster ReturnToSpawnPos state.
/// </summary>
public class BasiliskReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
	public BasiliskReturnToSpawnPosState(MonsterRootBase owner) : base(owner)
	{
	}
}
