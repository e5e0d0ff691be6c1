/// <summary>
/// An Imp prepare state that keeps MonsterPrepareCombatState behavior unchanged.
/// </summary>
public class ImpPrepareCombatState : MonsterPrepareCombatState
{
    public ImpPrepareCombatState(MonsterRootBase owner)
        : base(owner)
    {
    }
}
