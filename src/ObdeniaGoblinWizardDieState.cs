/*
 * Obdenia goblin wizard death state, using the Obdenia monster behaviour unchanged.
 */
using UnityEngine;
using OBTARIX;

public class ObdeniaGoblinWizardDieState : ObdeniaMonsterDieState
{
    public ObdeniaGoblinWizardDieState( MonsterRootBase owner ) : base( owner )
    {
    }
}
