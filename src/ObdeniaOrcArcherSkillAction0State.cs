/// <summary>
/// Elite-only skill 0 state. All of its behaviour comes from ObdeniaMonsterSkillAction5Base.
/// </summary>
public class ObdeniaOrcArcherSkillAction0State : ObdeniaMonsterSkillAction5Base
{
    public ObdeniaOrcArcherSkillAction0State(MonsterRootBase owner) : base(owner)
    {
    }
}
