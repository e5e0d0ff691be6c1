/*
 * Obdenia goblin wizard move-to-position state, using the Obdenia monster behaviour unchanged.
 */
using UnityEngine;
using OBTARIX;

public class ObdeniaGoblinWizardMoveToPositionState : ObdeniaMonsterMoveToPositionState
{
    public ObdeniaGoblinWizardMoveToPositionState( MonsterRootBase owner ) : base( owner )
    {
    }
}
