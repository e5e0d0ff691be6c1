/// <summary>
/// Minion skill slot 0 state that takes all of its behavior from MonsterSkillAction5Base.
/// </summary>
public class BlackOrcMinionSkillAction0State : MonsterSkillAction5Base {
    public BlackOrcMinionSkillAction0State(MonsterRootBase owner) : base(owner) { }
}
