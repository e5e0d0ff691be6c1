/// <summary>
/// Basilisk skill 4: plays the basilisk's skill 4 clip; the skill base hands out its buffs.
/// </summary>
public class BasiliskSkillAction4State : MonsterSkillStateBase
{
	public BasiliskSkillAction4State(MonsterRootBase owner) : base(owner)
	{
	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(4);
	}

	public override void Leave()
	{
		base.Leave();
		_owner._NavAgentController.Stop(false);
	}
}
