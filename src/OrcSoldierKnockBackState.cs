/// <summary>
/// Orc soldier knockback state, adding nothing to MonsterKnockBackState's behaviour.
/// </summary>
public class OrcSoldierKnockBackState :	MonsterKnockBackState
{
	public OrcSoldierKnockBackState(MonsterRootBase owner): base(owner)	{	}
}
