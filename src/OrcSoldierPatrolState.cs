/// <summary>
/// Orc soldier patrol state, adding nothing to MonsterPatrolState's behaviour.
/// </summary>
public class OrcSoldierPatrolState :	MonsterPatrolState
{
	public OrcSoldierPatrolState(MonsterRootBase owner): base(owner)	{	}
}
