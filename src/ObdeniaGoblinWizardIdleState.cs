/*
 * Obdenia goblin wizard idle state, using the Obdenia monster behaviour unchanged.
 */
using UnityEngine;
using OBTARIX;

public class ObdeniaGoblinWizardIdleState : ObdeniaMonsterIdleState
{
    public ObdeniaGoblinWizardIdleState( MonsterRootBase owner ) : base( owner )
    {
    }
}
