/*
 * Goblin wizard return-to-spawn state, using the monster return behaviour unchanged.
 */
using UnityEngine ;
using OBTARIX ;

public class GoblinWizardReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
    public GoblinWizardReturnToSpawnPosState( MonsterRootBase owner ) : base( owner )
    {
    }
}
