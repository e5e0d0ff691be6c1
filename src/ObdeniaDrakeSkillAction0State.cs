/// <summary>
/// Drake skill 0 state; all behaviour comes from ObdeniaMonsterSkillAction5Base.
/// </summary>
public class ObdeniaDrakeSkillAction0State : ObdeniaMonsterSkillAction5Base
{
	public ObdeniaDrakeSkillAction0State(MonsterRootBase owner) : base(owner)
	{
	}
}
