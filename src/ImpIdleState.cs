/// <summary>
/// An Imp idle state that keeps MonsterIdleState behavior unchanged.
/// </summary>
public class ImpIdleState : MonsterIdleState
{
    public ImpIdleState(MonsterRootBase owner)
        : base(owner)
    {
    }
}
