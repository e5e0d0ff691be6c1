/*
 * Obdenia goblin wizard patrol state, using the Obdenia monster behaviour unchanged.
 */
using UnityEngine;
using OBTARIX;

public class ObdeniaGoblinWizardPatrolState : ObdeniaMonsterPatrolState
{
    public ObdeniaGoblinWizardPatrolState( MonsterRootBase owner ) : base( owner )
    {
    }
}
