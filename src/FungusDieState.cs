/// <summary>
/// Fungus death state with no behavior beyond what MonsterDieState provides.
/// </summary>
public class FungusDieState : MonsterDieState {
	public FungusDieState(MonsterRootBase owner) : base(owner) {
	}
}
