/// <summary>
/// Networked skill 0 for the elite soldier, taking all of its behaviour from
/// ObdeniaMonsterSkillAction5Base.
/// </summary>
public class ObdeniaGoblinSoldierSkillAction0State : ObdeniaMonsterSkillAction5Base
{
	public ObdeniaGoblinSoldierSkillAction0State(MonsterRootBase owner) : base(owner)
	{
	}
}
