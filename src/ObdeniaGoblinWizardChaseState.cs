/*
 * Obdenia goblin wizard chase state, using the Obdenia monster chase behaviour unchanged.
 */
using UnityEngine;
using OBTARIX;

public class ObdeniaGoblinWizardChaseState : ObdeniaMonsterChaseState
{
    public ObdeniaGoblinWizardChaseState( MonsterRootBase owner ) : base( owner )
    {
    }
}
