/*
 * Obdenia goblin wizard return-to-spawn state, using the Obdenia monster behaviour unchanged.
 */
using UnityEngine;
using OBTARIX;

public class ObdeniaGoblinWizardReturnToSpawnPosState : ObdeniaMonsterReturnToSpawnPosState
{
    public ObdeniaGoblinWizardReturnToSpawnPosState( MonsterRootBase owner ) : base( owner )
    {
    }
}
