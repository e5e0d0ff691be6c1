/// <summary>
/// Return-to-spawn state for the worm, using MonsterReturnToSpawnPosState behaviour unchanged.
/// </summary>
public class PurpleWormReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
	public PurpleWormReturnToSpawnPosState(MonsterRootBase owner) : base(owner)
	{
	}
}
