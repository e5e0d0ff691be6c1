/// <summary>
/// Orc soldier damaged state that keeps MonsterDamagedState's behaviour unchanged.
/// </summary>
public class OrcSoldierDamagedState :	MonsterDamagedState
{
	public OrcSoldierDamagedState(MonsterRootBase owner): base(owner)	{	}
}
