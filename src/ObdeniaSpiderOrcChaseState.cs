/*
 * Spider orc chase state; all behaviour comes unchanged from ObdeniaMonsterChaseState.
 */
using UnityEngine;
using ProtocolName;


public class ObdeniaSpiderOrcChaseState : ObdeniaMonsterChaseState
{
    public ObdeniaSpiderOrcChaseState(MonsterRootBase owner)
        : base(owner)
    {
    }
}
