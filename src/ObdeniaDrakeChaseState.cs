/// <summary>
/// Drake chase state for networked play; all behaviour comes from ObdeniaMonsterChaseState.
/// </summary>
public class ObdeniaDrakeChaseState : ObdeniaMonsterChaseState
{
	public ObdeniaDrakeChaseState(MonsterRootBase owner) : base(owner)
	{
	}
}
