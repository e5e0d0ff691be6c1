using UnityEngine;
using Constants;

/// <summary>
/// Minion chase behaviour is entirely inherited from the Obdenia chase state.
/// </summary>
public class ObdeniaDragonuteMinionChaseState : ObdeniaMonsterChaseState
{
    public ObdeniaDragonuteMinionChaseState( MonsterRootBase owner ) : base( owner ) { }
}
