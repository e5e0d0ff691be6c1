/// <summary>
/// An Imp chase state that keeps MonsterChaseState behavior unchanged.
/// </summary>
public class ImpChaseState : MonsterChaseState
{
    public ImpChaseState(MonsterRootBase owner)
        : base(owner)
    {
    }
}
