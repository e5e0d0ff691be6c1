/// <summary>
/// Black orc shaman idle state keeping the shared monster idle behavior.
/// </summary>
public class BlackOrcShamanIdleState : MonsterIdleState
{
	public BlackOrcShamanIdleState(MonsterRootBase owner) : base(owner)
	{
	}
}
