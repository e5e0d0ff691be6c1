/*
 * Obdenia goblin wizard prepare-combat state, using the Obdenia monster behaviour unchanged.
 */
using UnityEngine;
using OBTARIX;

public class ObdeniaGoblinWizardPrepareCombatState : ObdeniaMonsterPrepareCombatState
{
    public ObdeniaGoblinWizardPrepareCombatState( MonsterRootBase owner ) : base( owner )
    {
    }
}
