/// <summary>
/// Skill 0 state for Fungus_Elite, using MonsterSkillAction5Base without changes.
/// </summary>
public class FungusSkillAction0State : MonsterSkillAction5Base {
	public FungusSkillAction0State(MonsterRootBase owner) : base(owner) {
	}
}
