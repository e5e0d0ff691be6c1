/*
 * Goblin wizard damaged state, using the monster damaged behaviour unchanged.
 */
using UnityEngine ;

public class GoblinWizardDamagedState : MonsterDamagedState
{
    public GoblinWizardDamagedState( MonsterRootBase owner ) : base( owner )
    {
    }
}
