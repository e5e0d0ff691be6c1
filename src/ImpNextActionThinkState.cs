/// <summary>
/// An Imp think state that keeps MonsterNextActionThinkState behavior unchanged.
/// </summary>
public class ImpNextActionThinkState : MonsterNextActionThinkState
{
    public ImpNextActionThinkState(MonsterRootBase owner)
        : base(owner)
    {
    }
}
