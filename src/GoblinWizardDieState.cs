/*
 * Goblin wizard death state, using the monster die behaviour unchanged.
 */
using UnityEngine ;

public class GoblinWizardDieState : MonsterDieState
{
    public GoblinWizardDieState( MonsterRootBase owner ) : base( owner )
    {
    }
}
