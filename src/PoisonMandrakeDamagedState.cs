/*
 * Damaged state for this monster; all behaviour comes from MonsterDamagedState.
 */
using UnityEngine;
using Constants;

public class PoisonMandrakeDamagedState : MonsterDamagedState
{
    public PoisonMandrakeDamagedState(MonsterRootBase owner)
        : base(owner){}
}
