/*
 * Obdenia goblin wizard stun state, using the Obdenia monster behaviour unchanged.
 */
using UnityEngine;
using OBTARIX;

public class ObdeniaGoblinWizardStunState : ObdeniaMonsterStunState
{
    public ObdeniaGoblinWizardStunState( MonsterRootBase owner ) : base( owner )
    {
    }
}
