/*
 * Goblin wizard knock-back state, using the monster knock-back behaviour unchanged.
 */
using UnityEngine ;
using OBTARIX ;

public class GoblinWizardKnockBackState : MonsterKnockBackState
{
    public GoblinWizardKnockBackState( MonsterRootBase owner ) : base( owner )
    {
    }
}
