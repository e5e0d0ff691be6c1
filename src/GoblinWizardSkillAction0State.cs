/*
 * Goblin wizard skill-0 state, taking all its behaviour from MonsterSkillAction5Base.
 */
using UnityEngine ;

public class GoblinWizardSkillAction0State : MonsterSkillAction5Base
{
    public GoblinWizardSkillAction0State( MonsterRootBase owner ) : base( owner )
    {
    }
}
