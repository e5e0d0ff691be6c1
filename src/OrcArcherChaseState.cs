/// <summary>
/// Orc archer chase state; all of its behaviour comes from MonsterChaseState.
/// </summary>
public class OrcArcherChaseState : MonsterChaseState
{
    public OrcArcherChaseState(MonsterRootBase owner) : base(owner)
    {
    }
}
