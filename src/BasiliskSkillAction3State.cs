/// <summary>
/// Basilisk skill 3: plays the basilisk's skill 3 clip; the skill base hands out its buffs.
/// </summary>
public class BasiliskSkillAction3State : MonsterSkillStateBase
{
	public BasiliskSkillAction3State(MonsterRootBase owner) : base(owner)
	{
	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(3);
	}

	public override void Leave()
	{
		base.Leave();
		_owner._NavAgentController.Stop(false);
	}
}
