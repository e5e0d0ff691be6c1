/// <summary>
/// Fungus damaged state that reuses MonsterDamagedState exactly as it is.
/// </summary>
public class FungusDamagedState : MonsterDamagedState {
	public FungusDamagedState(MonsterRootBase owner) : base(owner) {
	}
}
