/*
 * Obdenia goblin wizard attack-delay state, set to the Animation state type.
 */
using UnityEngine ;

public class ObdeniaGoblinWizardAttackDelayState : ObdeniaMonsterAttackDelayState
{
    public ObdeniaGoblinWizardAttackDelayState( MonsterRootBase owner ) : base( owner )
    {
        _stateType = StateType.Animation ;
    }
}
