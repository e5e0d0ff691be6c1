/*
 * Skill state that adds nothing to its base's behaviour.
 */
using UnityEngine;
using Proj;

public class GreatSeedShooterSkillAction0State : MonsterSkillAction5Base {

    public GreatSeedShooterSkillAction0State( MonsterRootBase owner )
        : base( owner ) {
    }
}
