/// <summary>
/// Harpy chase state that reuses MonsterChaseState behavior without changes.
/// </summary>
public class HarpyChaseState : MonsterChaseState
{
	public HarpyChaseState(MonsterRootBase owner) : base(owner) { }
}
