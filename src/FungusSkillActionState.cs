/// <summary>
/// First fungus skill; it only chooses skill animation 1 from the owner.
/// </summary>
public class FungusSkillActionState : MonsterSkillStateBase {
	public FungusSkillActionState(MonsterRootBase owner) : base(owner) {
	}

	public override string GetSkillAnimationName() {
		return this._owner.GetSkillAnimationName(1);
	}
}
