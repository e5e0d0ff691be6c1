/*
 * Obdenia goblin wizard knock-back state, using the Obdenia monster behaviour unchanged.
 */
using UnityEngine;
using OBTARIX;

public class ObdeniaGoblinWizardKnockBackState : ObdeniaMonsterKnockBackState
{
    public ObdeniaGoblinWizardKnockBackState( MonsterRootBase owner ) : base( owner )
    {
    }
}
