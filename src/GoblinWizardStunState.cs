using UnityEngine ;
using OBTARIX ;

/// <summary>
/// Stun, inherited unchanged.
/// </summary>
public class GoblinWizardStunState : MonsterStunState
{
    public GoblinWizardStunState( MonsterRootBase owner ) : base( owner )
    {
    }
}
