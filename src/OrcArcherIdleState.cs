/// <summary>
/// Orc archer idle state; all of its behaviour comes from MonsterIdleState.
/// </summary>
public class OrcArcherIdleState : MonsterIdleState
{
    public OrcArcherIdleState(MonsterRootBase owner) : base(owner)
    {
    }
}
