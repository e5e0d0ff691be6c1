/// <summary>
/// Orc soldier return-to-spawn state with MonsterReturnToSpawnPosState's behaviour unchanged.
/// </summary>
public class OrcSoldierReturnToSpawnPosState :	MonsterReturnToSpawnPosState
{
	public OrcSoldierReturnToSpawnPosState(MonsterRootBase owner): base(owner)	{	}
}
