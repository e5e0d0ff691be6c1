/// <summary>
/// An Imp run-away state that keeps MonsterRunAwayState behavior unchanged.
/// </summary>
public class ImpRunAwayState : MonsterRunAwayState
{
    public ImpRunAwayState(MonsterRootBase owner)
        : base(owner)
    {
    }
}
