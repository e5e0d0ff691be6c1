/// <summary>
/// Javeliner skill slot 0 state that takes all of its behavior from MonsterSkillAction5Base.
/// </summary>
public class BlackOrcJavelinerSkillAction0State : MonsterSkillAction5Base {
    public BlackOrcJavelinerSkillAction0State(MonsterRootBase owner) : base(owner) { }
}
