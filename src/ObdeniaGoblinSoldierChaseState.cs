/// <summary>
/// Obdenia soldier chase state with all behaviour from ObdeniaMonsterChaseState.
/// </summary>
public class ObdeniaGoblinSoldierChaseState : ObdeniaMonsterChaseState
{
	public ObdeniaGoblinSoldierChaseState(MonsterRootBase owner) : base(owner)
	{}
}
