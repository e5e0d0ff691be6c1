/*
 * Obdenia goblin wizard global state, using the Obdenia monster behaviour unchanged.
 */
using UnityEngine;

public class ObdeniaGoblinWizardGlobalState : ObdeniaMonsterGlobalState
{
    public ObdeniaGoblinWizardGlobalState( MonsterRootBase owner ) : base( owner )
    {
    }
}
