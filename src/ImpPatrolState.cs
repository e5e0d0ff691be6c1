/// <summary>
/// An Imp patrol state that keeps MonsterPatrolState behavior unchanged.
/// </summary>
public class ImpPatrolState : MonsterPatrolState
{
    public ImpPatrolState(MonsterRootBase owner)
        : base(owner)
    {
    }
}
