/// <summary>
/// Networked chase state. It adds nothing to ObdeniaMonsterChaseState.
/// </summary>
public class ObdeniaOrcArcherChaseState : ObdeniaMonsterChaseState
{
    public ObdeniaOrcArcherChaseState(MonsterRootBase owner) : base(owner)
    {
    }
}
