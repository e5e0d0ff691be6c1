/*
 * Obdenia goblin wizard skill-0 state, inheriting everything from ObdeniaMonsterSkillAction5Base.
 */
using UnityEngine ;

public class ObdeniaGoblinWizardSkillAction0State : ObdeniaMonsterSkillAction5Base
{
    public ObdeniaGoblinWizardSkillAction0State( MonsterRootBase owner ) : base( owner )
    {
    }
}
