/*
 * Moon drake chase state reusing ObdeniaMonsterChaseState unchanged through its constructor.
 */
using UnityEngine;

public class ObdeniaMoonDrakeChaseState : ObdeniaMonsterChaseState
{
    public ObdeniaMoonDrakeChaseState(MonsterRootBase owner) : base(owner) { }


}
