/// <summary>
/// Orc soldier move-to-position state that only passes its owner to the base.
/// </summary>
public class OrcSoldierMoveToPositionState :	MonsterMoveToPositionState
{
	public OrcSoldierMoveToPositionState(MonsterRootBase owner): base(owner)
	{
	}
}
