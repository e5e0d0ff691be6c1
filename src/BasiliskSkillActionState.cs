/// <summary>
/// Basilisk skill 1: plays the basilisk's skill 1 clip; the skill base hands out its buffs.
/// </summary>
public class BasiliskSkillActionState : MonsterSkillStateBase
{
	public BasiliskSkillActionState(MonsterRootBase owner) : base(owner)
	{
	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(1);
	}

	public override void Leave()
	{
		base.Leave();
		_owner._NavAgentController.Stop(false);
	}
}
