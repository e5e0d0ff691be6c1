/// <summary>
/// Basilisk skill 2: plays the basilisk's skill 2 clip; the skill base hands out its buffs.
/// </summary>
public class BasiliskSkillAction2State : MonsterSkillStateBase
{
	public BasiliskSkillAction2State(MonsterRootBase owner) : base(owner)
	{
	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(2);
	}

	public override void Leave()
	{
		base.Leave();
		_owner._NavAgentController.Stop(false);
	}
}
