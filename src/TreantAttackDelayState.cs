/// <summary>
/// Attack delay state for the treant, all behaviour inherited from MonsterAttackDelayState.
/// </summary>
public class TreantAttackDelayState : MonsterAttackDelayState
{
	public TreantAttackDelayState(MonsterRootBase owner) : base(owner) {}
}
