/// <summary>
/// Orc soldier chase state that only passes its owner to MonsterChaseState.
/// </summary>
public class OrcSoldierChaseState :	MonsterChaseState
{
	public OrcSoldierChaseState(MonsterRootBase owner): base(owner)	{	}
}
