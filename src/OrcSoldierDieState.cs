/// <summary>
/// Orc soldier die state, adding nothing to MonsterDieState's behaviour.
/// </summary>
public class OrcSoldierDieState :	MonsterDieState
{
	public OrcSoldierDieState(MonsterRootBase owner): base(owner)	{	}
}
