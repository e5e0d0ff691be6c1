/*
 * Obdenia goblin wizard next-action-think state, using the Obdenia monster behaviour unchanged.
 */
using UnityEngine;
using OBTARIX;

public class ObdeniaGoblinWizardNextActionThinkState : ObdeniaMonsterNextActionThinkState
{
    public ObdeniaGoblinWizardNextActionThinkState( MonsterRootBase owner ) : base( owner )
    {
    }
}
