/// <summary>
/// Shaman patrol state, identical in behavior to the shared monster patrol state.
/// </summary>
public class BlackOrcShamanPatrolState : MonsterPatrolState
{
	public BlackOrcShamanPatrolState(MonsterRootBase owner) : base(owner)
	{
	}
}
