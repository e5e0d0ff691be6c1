/*
 * Goblin wizard attack-delay state, built on the monster attack delay, with its state type set to
 * Animation.
 */
using UnityEngine ;

public class GoblinWizardAttackDelayState : MonsterAttackDelayState
{
    public GoblinWizardAttackDelayState( MonsterRootBase owner ) : base( owner )
    {
        _stateType = StateType.Animation ;
    }
}
