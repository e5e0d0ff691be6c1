/// <summary>
/// Kobold archer: the common monster Global state.
/// </summary>
public class KoboldArcherGlobalState : MonsterGlobalState
{
	public KoboldArcherGlobalState(MonsterRootBase owner) : base(owner)
	{
	}
}
