/// <summary>
/// Shaman combat-preparation state inheriting the shared monster behavior unchanged.
/// </summary>
public class BlackOrcShamanPrepareCombatState : MonsterPrepareCombatState
{
	public BlackOrcShamanPrepareCombatState(MonsterRootBase owner) : base(owner)
	{
	}
}
