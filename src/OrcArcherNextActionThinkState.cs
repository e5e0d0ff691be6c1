/// <summary>
/// Next-action decision state; all of its behaviour comes from MonsterNextActionThinkState.
/// </summary>
public class OrcArcherNextActionThinkState : MonsterNextActionThinkState
{
    public OrcArcherNextActionThinkState(MonsterRootBase owner) : base(owner)
    {
    }
}
