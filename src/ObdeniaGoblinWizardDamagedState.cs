/*
 * Obdenia goblin wizard damaged state, using the Obdenia monster behaviour unchanged.
 */
using UnityEngine;
using OBTARIX;

public class ObdeniaGoblinWizardDamagedState : ObdeniaMonsterDamagedState
{
    public ObdeniaGoblinWizardDamagedState( MonsterRootBase owner ) : base( owner )
    {
    }
}
